/*
 * Returns an account expiry file time as a local DateTime moved one day earlier. Zero, negative
 * and long.MaxValue values give an empty string instead.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class AccountExpireReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            long fileTimeUTC = (long)value.Properties[field.Name][0];
            if (fileTimeUTC > 0 && !fileTimeUTC.Equals(long.MaxValue))
            {
                DateTime fileTimeDT = DateTime.FromFileTimeUtc(fileTimeUTC);
                fileTimeDT = fileTimeDT.ToLocalTime();
                return fileTimeDT.Subtract(TimeSpan.FromDays(1));
            }
            return "";
        }
    }
}
