/*
 * Computes when an account's password expires. With version2008 set, the attribute named by
 * field.Name is read directly as a file time. Otherwise the date is pwdLastSet plus the domain's
 * maxPwdAge, which is read from the root entry. Accounts whose password never expires, or that
 * have no usable timestamp, give an empty string; dates are returned as local DateTime values.
 */
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class PwdExpireReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            TimeSpan maxPasswordAge = TimeSpan.MinValue;

            if (fieldParams.version2008 && value.Properties.Contains(field.Name)) {
                long passwordExpires = (long)value.Properties[field.Name][0];
                // 0 and long.MaxValue both mean no date, so they give an empty string.
                if (passwordExpires > 0 && !passwordExpires.Equals(long.MaxValue)) {
                    return DateTime.FromFileTimeUtc(passwordExpires).ToLocalTime(); /* Windows Server 2008 */
                }
                return string.Empty;
            } else {
                if (value.Properties.Contains("userAccountControl")) {
                    int userAccountControl = Convert.ToInt32(value.Properties["userAccountControl"][0]);
                    if ((userAccountControl & (int)ADFastReporter.Core.ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD) == (int)ADFastReporter.Core.ADEnums.ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD) {
                        return "";
                    }
                }

                if (value.Properties.Contains("pwdLastSet")) {
                    long pwdLastSet = (long)value.Properties["pwdLastSet"][0];
                    if (pwdLastSet > 0 && !pwdLastSet.Equals(long.MaxValue)) {
                        DateTime pwdSet = DateTime.FromFileTimeUtc(pwdLastSet).ToLocalTime();
                        // maxPasswordAge starts at MinValue on every call, so this lookup runs for
                        // each object.
                        if (maxPasswordAge == TimeSpan.MinValue) {
                            maxPasswordAge = GetMaxPasswordAge(fieldParams.rootEntry);
                        }
                        if (maxPasswordAge == TimeSpan.MinValue) {
                            return "";
                        }
                        // The expiry is the local time of the last set plus the maximum age, so a
                        // password set at noon with a 42-day maximum expires at noon 42 days
                        // later.
                        return pwdSet.Add(maxPasswordAge);
                    }
                }
            }
            return ""; /* when pwdLastSet is never set (if it is newly created or 0) or the password doesn't expire */
        }

        private static TimeSpan GetMaxPasswordAge(System.DirectoryServices.DirectoryEntry rootEntry) {
            // rootEntry comes from the shared field params and is left open for later lookups.
            using (var searcher = new DirectorySearcher(rootEntry,
                    "(objectClass=*)", null, SearchScope.Base)) {
                SearchResult results = searcher.FindOne();
                TimeSpan maxPwdAge = TimeSpan.MinValue;
                // maxPwdAge is stored as negative ticks, so Duration makes it positive:
                // -36288000000000 ticks becomes 42 days. A missing attribute stays MinValue, and
                // the caller then returns empty.
                if (results.Properties.Contains("maxPwdAge")) {
                    maxPwdAge = TimeSpan.FromTicks((long)results.Properties["maxPwdAge"][0]);
                }
                return maxPwdAge == TimeSpan.MinValue ? maxPwdAge : maxPwdAge.Duration();
            }
        }

    }
}
