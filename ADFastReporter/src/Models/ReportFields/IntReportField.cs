/*
 * Converts the first value of the named attribute to a 32-bit int with Convert.ToInt32.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class IntReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return Convert.ToInt32(value.Properties[field.Name][0]);
        }
    }
}
