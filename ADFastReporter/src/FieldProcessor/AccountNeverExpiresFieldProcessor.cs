/*
 * Implements IFieldProcessor by passing the field, search result and parameters to
 * AccountNeverExpiresReportField.GetValue. The directory entry and record go unused.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class AccountNeverExpiresFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return AccountNeverExpiresReportField.GetValue(field, value, fieldParams);
        }
    }
}
