/*
 * Converts the first value of the attribute named by the field to a bool with Convert.ToBoolean.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class BoolReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return Convert.ToBoolean(value.Properties[field.Name][0]);
        }
    }
}
