/*
 * Returns the last logon value that ADHelper.GetLastLogon computes for the configured domain
 * controller. Any failure is logged and an empty string is returned instead.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using Microsoft.Extensions.Logging;
using System;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class LastLogonFieldProcessor : IFieldProcessor
    {
        private readonly Microsoft.Extensions.Logging.ILogger<Generator> _log;

        public LastLogonFieldProcessor(Microsoft.Extensions.Logging.ILogger<Generator> log)
        {
            _log = log;
        }

        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            try
            {
                return ADHelper.GetLastLogon(value, record, fieldParams.domainControllerName, _log);
            }
            catch (Exception ex)
            {
                // The path appears only in the log message. The failure does not stop the
                // remaining fields of the record.
                _log.LogError(ex, "Error getting last logon value, using DC = " + directoryEntry.Path);
                return string.Empty;
            }
        }
    }
}
