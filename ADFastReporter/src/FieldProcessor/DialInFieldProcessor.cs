/*
 * Implements IFieldProcessor by passing the field, search result and parameters to
 * DialInReportField.GetValue, and returns its result unchanged.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class DialInFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return DialInReportField.GetValue(field, value, fieldParams);
        }
    }
}
