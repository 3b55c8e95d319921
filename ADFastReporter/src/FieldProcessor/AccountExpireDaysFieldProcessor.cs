/*
 * Turns the account-expiry file time in a directory search result into a local-time countdown
 * text, "Expired", or an empty string when no expiry is set.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class AccountExpireDaysFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        long fileValue = (long)value.Properties[field.Name][0];
        // Zero and long.MaxValue both mean no expiry, so they return the empty string.
        if (fileValue > 0 && !fileValue.Equals(long.MaxValue))
        {
            DateTime expireDate = DateTime.FromFileTimeUtc(fileValue).ToLocalTime();
            expireDate = expireDate.Subtract(TimeSpan.FromHours(1));
            TimeSpan timeSpan = (expireDate - DateTime.Now);
            int days = timeSpan.Days;
            // Any negative span falls through to "Expired".
            if (days > -1 && timeSpan >= TimeSpan.Zero)
            {
                // The partial hour is counted as a whole one, so 2 days 3 h 40 min gives "In 2
                // days 4 hours".
                int hours = timeSpan.Hours + 1;
                if (days > 0)
                    return string.Format("In {0} days {1} hours", days, hours);
                return string.Format("In {0} hours", hours);
            }

            return "Expired";
        }
        return "";
    }
}
