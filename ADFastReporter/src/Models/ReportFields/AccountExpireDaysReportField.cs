/*
 * Turns an account expiry file time into countdown text such as "In 3 days 5 hours" or "Expired".
 * Zero, negative and long.MaxValue values give an empty string.
 */
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class AccountExpireDaysReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            long fileTimeUTC = (long)value.Properties[field.Name][0];
            if (fileTimeUTC > 0 && !fileTimeUTC.Equals(long.MaxValue))
            {
                DateTime fileTimeDT = DateTime.FromFileTimeUtc(fileTimeUTC).ToLocalTime();

                // Get the time difference between now and the expiration time
                fileTimeDT = fileTimeDT.Subtract(TimeSpan.FromHours(1));
                TimeSpan timeDifference = fileTimeDT - DateTime.Now;

                // Days truncates toward zero, so a difference of minus 30 minutes still has Days 0
                // and reports "In 1 hours"; "Expired" appears only once the shifted time is a full
                // day or more in the past.
                if (timeDifference.Days > -1)
                {
                    // Example: an expiry 3 days 5:30 ahead is shifted back an hour to 3 days 4:30,
                    // giving Days 3 and hour 4 + 1 = 5, so the text is "In 3 days 5 hours".
                    var hour = timeDifference.Hours + 1;

                    // Calculate the total days and remaining hours
                    if (timeDifference.Days > 0)
                    {
                        return $"In {timeDifference.Days} days {hour} hours";
                    }
                    else
                    {
                        return $"In {hour} hours";
                    }
                }
                else
                {
                    return "Expired";
                }
            }
            return "";

        }
    }
}
