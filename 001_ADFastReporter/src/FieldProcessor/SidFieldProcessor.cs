using System;
using System.DirectoryServices;
using System.Security.Principal;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class SidFieldProcessor : IFieldProcessor
{
    /// <summary>
    /// Converts a binary objectSid to S-1-... text form.
    /// </summary>
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        byte[] bytes = (byte[])value.Properties[field.Name][0];
        try
        {
            SecurityIdentifier sid = new SecurityIdentifier(bytes, 0);

            return sid.ToString();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
