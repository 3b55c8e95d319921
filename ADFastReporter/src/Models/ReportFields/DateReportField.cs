/*
 * Parses a text timestamp after removing its ".0Z" suffix, marks the parsed value as UTC and
 * returns it in local time.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class DateReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return DateTime.SpecifyKind(DateTime.Parse(Convert.ToString(value.Properties[field.Name][0]).Replace(".0Z",string.Empty)), DateTimeKind.Utc).ToLocalTime();

        }
    }
}
