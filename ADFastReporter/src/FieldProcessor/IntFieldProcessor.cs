/*
 * Converts the first value of the field's attribute to a 32-bit integer.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class IntFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            // The attribute must have at least one value, or the index throws.
            return Convert.ToInt32(value.Properties[field.Name][0]);
        }
    }
}
