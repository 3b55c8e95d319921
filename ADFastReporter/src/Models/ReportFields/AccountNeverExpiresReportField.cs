/*
 * Reports true when the expiry file time is 0 or long.MaxValue, the two values the other expiry
 * fields leave blank.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class AccountNeverExpiresReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            long fileTimeUTC = Convert.ToInt64(value.Properties[field.Name][0]);
            return fileTimeUTC == 0 || fileTimeUTC == long.MaxValue;
        }
    }
}
