/*
 * Implements IFieldProcessor by handing the field and search result to
 * EncryptReportField.GetValue. The other arguments go unused.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class EncryptFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            return EncryptReportField.GetValue(field, value);
        }
    }
}
