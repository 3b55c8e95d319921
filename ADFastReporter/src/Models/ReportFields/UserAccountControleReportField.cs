/*
 * Turns one user-account attribute from a directory search result into a report value, chosen by
 * the field's DataType. Most data types test a single bit of the integer attribute named by
 * field.Name and return a boolean. Objects that ADHelper.IsDeleted reports as deleted yield an
 * empty string, and a missing attribute yields false. LOCKOUT instead reads a lockout timestamp
 * and compares it with the domain lockout duration, which GetLockoutDuration fetches through
 * fieldParams.rootEntry. Data types not handled here throw ArgumentException.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class UserAccountControleReportField
    {
        /// <summary>
        /// The return type is object because the result is a bool for normal objects but
        /// string.Empty for deleted ones.
        /// </summary>
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            // MinValue serves as the "no duration" sentinel, because GetLockoutDuration also
            // returns MinValue when the domain has no lockoutDuration attribute.
            var lockoutTimeSpan = TimeSpan.MinValue;

            switch (field.DataType)
            {
                case FieldDataTypes.SCRIPT:
                    // The deleted check runs before the attribute is read, so deleted rows show a
                    // blank cell rather than true or false.
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    // The (object) cast lets both branches of the conditional share one type. For
                    // example, a value of 514 (0x202) gives 514 & 0x0001 = 0, so the result is
                    // false, while the ACCOUNTDISABLE mask below gives 514 & 0x2 = 2, so the
                    // result is true.
                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x0001) == 0x0001 : (object)false;
                case FieldDataTypes.ACCOUNTDISABLE:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x2) == 0x2 : (object)false;
                case FieldDataTypes.HOMEDIR_REQUIRED:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x0008) == 0x0008 : (object)false;
                case FieldDataTypes.LOCKOUT:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    // A missing lockoutTime is treated as 0.
                    var lockoutTimeInt64 = value.Properties.Contains(field.Name) ? Convert.ToInt64(value.Properties[field.Name][0]) : 0L;
                    // Zero means the account is not locked, and returning here skips the extra
                    // directory search.
                    if (lockoutTimeInt64 == 0) return false;
                    if (lockoutTimeSpan == TimeSpan.MinValue)
                        lockoutTimeSpan = GetLockoutDuration(fieldParams.rootEntry);
                    // When the domain defines no lockout duration, any nonzero lockoutTime counts
                    // as locked.
                    if (lockoutTimeSpan == TimeSpan.MinValue)
                        return true;
                    // lockoutTime is a Windows FILETIME (100-nanosecond ticks since 1601 UTC). It
                    // is converted to local time so it can be compared with DateTime.Now.
                    var lockoutTime = DateTime.FromFileTimeUtc(lockoutTimeInt64);
                    var lockoutTimeDateTime = lockoutTime.ToLocalTime();
                    lockoutTimeDateTime.Add(lockoutTimeSpan);
                    // For example, an account locked at 10:00 local time with a 30-minute duration
                    // stays locked until 10:30. A check at 10:20 returns true, and a check at
                    // 10:31 returns false.
                    return (lockoutTimeDateTime.Add(lockoutTimeSpan) > DateTime.Now) ? true : false;
                case FieldDataTypes.PASSWD_NOTREQD:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x00020) == 0x00020 : (object)false;
                case FieldDataTypes.PASSWD_CANT_CHANGE:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x00040) == 0x00040 : (object)false;
                case FieldDataTypes.ENCRYPTED_TEXT_PASSWORD_ALLOWED:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x00080) == 0x00080 : (object)false;
                case FieldDataTypes.TEMP_DUPLICATE_ACCOUNT:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x00100) == 0x00100 : (object)false;
                case FieldDataTypes.INTERDOMAIN_TRUST_ACCOUNT:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x00800) == 0x00800 : (object)false;
                case FieldDataTypes.WORKSTATION_TRUST_ACCOUNT:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x01000) == 0x01000 : (object)false;
                case FieldDataTypes.SERVER_TRUST_ACCOUNT:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x02000) == 0x02000 : (object)false;
                case FieldDataTypes.DONT_EXPIRE_PASSWD:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x10000) == 0x10000 : (object)false;
                case FieldDataTypes.SMARTCARD_REQUIRED:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x40000) == 0x40000 : (object)false;
                case FieldDataTypes.TRUSTED_FOR_DELEGATION:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x80000) == 0x80000 : (object)false;
                case FieldDataTypes.NOT_DELEGATED:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x100000) == 0x100000 : (object)false;
                case FieldDataTypes.USE_DES_KEY_ONLY:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x200000) == 0x200000 : (object)false;
                case FieldDataTypes.DONT_REQUIRE_PREAUTH:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x400000) == 0x400000 : (object)false;
                case FieldDataTypes.PASSWORD_EXPIRED:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x800000) == 0X800000 : (object)false;
                case FieldDataTypes.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) return string.Empty;

                    return value.Properties.Contains(field.Name) ? (Convert.ToInt32(value.Properties[field.Name][0]) & 0x1000000) == 0x1000000 : (object)false;
            }

            // This is reached for every DataType without a case above.
            throw new ArgumentException("Unknown data type for UserAccountControl field. DataType = " + field.DataType.ToString());
        }

        /// <summary>
        /// Runs a base-scope search on the root entry to read the domain's lockoutDuration. Returns
        /// MinValue when the attribute is absent, and otherwise returns a non-negative span.
        /// </summary>
        private static TimeSpan GetLockoutDuration(DirectoryEntry rootEntry)
        {
            // The using block disposes only the searcher, so the caller's rootEntry stays usable
            // after this call.
            using (var ds = new DirectorySearcher(rootEntry, "(objectClass=*)", null, SearchScope.Base))
            {
                // With Base scope and an objectClass=* filter, the search returns the root object
                // itself.
                var sr = ds.FindOne();
                var ts = TimeSpan.MinValue;

                // A root entry without lockoutDuration leaves ts at the MinValue sentinel.
                if (sr.Properties.Contains("lockoutDuration"))
                    ts = TimeSpan.FromTicks((long)sr.Properties["lockoutDuration"][0]);

                // MinValue is returned as is because calling Duration() on it throws
                // OverflowException. Any other value is made positive, so -30 minutes becomes 30
                // minutes.
                if (ts == TimeSpan.MinValue)
                    return ts;
                else
                    return ts.Duration();
            }
        }
    }
}
