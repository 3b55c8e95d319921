/*
 * Joins every value of the field's attribute, converted to text as is, with a semicolon and line
 * break. No values give an empty string.
 */
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.FieldProcessor
{
    public class MultiDnFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object ret in value.Properties[field.Name])
            {
                // The separator goes before every value except the first, so values A and B give
                // A; then a line break, then B.
                if (sb.Length > 0)
                    sb.Append(";" + Environment.NewLine);

                sb.Append(Convert.ToString(ret));
            }
            return sb.ToString();
        }
    }
}
