/*
 * Returns the first value of the named attribute as a string, with no DN formatting applied.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class DnReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return Convert.ToString(value.Properties[field.Name][0]);
        }
    }
}
