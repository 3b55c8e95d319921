using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor
{
    /// <summary>
    /// Whole days since the last logon as ADHelper.GetLastLogon finds it; empty when the account
    /// never logged on.
    /// </summary>
    public class DaysSinceLastLogonProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult searchResult,
            FieldParams parameters, DirectoryEntry directoryEntry, ReportRecord record)
        {
            object lastLogon = ADHelper.GetLastLogon(searchResult, record, parameters.domainControllerName);
            if (lastLogon is DateTime lastLogonDate && lastLogonDate != DateTime.MinValue)
                return (int)(DateTime.Now - lastLogonDate).TotalDays;
            return string.Empty;
        }
    }
}
