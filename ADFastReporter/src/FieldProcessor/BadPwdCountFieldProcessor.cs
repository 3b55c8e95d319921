/*
 * Implements IFieldProcessor for BadPwdCountReportField. Its static GetValue gets the field, the
 * search result and the parameters.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class BadPwdCountFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            // The static reader takes the record from the shared parameters.
            fieldParams.record = record;
            // fieldParams keeps this record after the call returns, until the next assignment
            // replaces it.
            return BadPwdCountReportField.GetValue(field, value, fieldParams);
        }
    }
}
