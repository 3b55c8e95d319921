/*
 * Converts a directory file-time attribute, counted in 100-nanosecond ticks since 1601 UTC, to a
 * local DateTime. Zero, negative and long.MaxValue values give an empty string instead.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class ADDateReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            long dateValue = (long) value.Properties[field.Name][0];
            if (dateValue > 0 && !dateValue.Equals(long.MaxValue))
            {
                return DateTime.FromFileTimeUtc(dateValue).ToLocalTime();
            }
            return "";
        }
    }
}
