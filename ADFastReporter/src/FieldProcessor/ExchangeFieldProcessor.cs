/*
 * Implements IFieldProcessor by passing the field, search result and parameters to
 * ExchangeReportField.GetValue, and returns its result unchanged.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class ExchangeFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return ExchangeReportField.GetValue(field, value, fieldParams);
        }
    }
}
