/*
 * Reports as a boolean whether the object has any value for the field's attribute. No extra server
 * request is made.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class HasPhotoFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            // A missing attribute comes back as an empty collection, so the result is false.
            return value.Properties[field.Name].Count > 0;
        }
    }
}
