/*
 * Reports an object's manager as its DN, the manager's description, or the manager's capitalised
 * schema class. The manager DN comes from manager and falls back to managedBy. Description and
 * type are fetched together by binding to the manager entry on the configured controller. Both are
 * written to the record and to fieldParams.managerCache keyed by manager DN. Later rows with the
 * same manager skip the bind, and a second field on the same record returns the stored value
 * directly.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class ManagerReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            switch (field.DataType) {
                case FieldDataTypes.MANAGER_DESC:
                    // A non-null record value means the other manager field already fetched it for
                    // this record.
                    return fieldParams.record.ManagerDesc == null ? GetManagerDesc(value, fieldParams.record, fieldParams) : fieldParams.record.ManagerDesc;
                case FieldDataTypes.MANAGER_ACC_TYPE:
                    return fieldParams.record.ManagerAccType == null ? GetManagerAccType(value, fieldParams.record, fieldParams) : fieldParams.record.ManagerAccType;
                case FieldDataTypes.MANAGER:
                    // The raw DN is formatted through ProcessDN; an object with neither attribute
                    // passes an empty string.
                    return ADHelper.ProcessDN(GetManager(value), fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat);
                default:
                    throw new ArgumentException("Unknown data type for ManagerReportField field. DataType = " + field.DataType.ToString());
            }
        }

        /// <summary>
        /// manager takes precedence over managedBy, and only the first value of either is used.
        /// </summary>
        private static string GetManager(SearchResult value) {
            if (value.Properties.Contains("manager")) {
                return Convert.ToString(value.Properties["manager"][0]);
            } else if (value.Properties.Contains("managedBy")) {
                return Convert.ToString(value.Properties["managedBy"][0]);
            } else {
                return "";
            }
        }

        private static DirectoryEntry GetManagerEntry(string DN, FieldParams fieldParams) {
            // Slashes in the DN are escaped because "/" separates the server from the DN in an
            // LDAP path. Credentials are null when the connection uses the current user, so the
            // bind runs under the process identity.
            return new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/" + DN.Replace("/", @"\/"), fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.Secure);
        }

        private static string GetManagerDesc(SearchResult value, ReportRecord record, FieldParams fieldParams) {
            string managerDN = GetManager(value);
            if (!string.IsNullOrEmpty(managerDN)) {
                if (!fieldParams.managerCache.ContainsKey(managerDN)) {
                    string description;

                    using (DirectoryEntry managerEntry = GetManagerEntry(managerDN, fieldParams)) {
                        description = string.Empty;
                        if (managerEntry.Properties.Contains("description")) {
                            description = Convert.ToString(managerEntry.Properties["description"].Value);
                        }

                        record.ManagerDesc = description;

                        // The schema class name is capitalised for display, e.g. "user" becomes
                        // "User".
                        char firstLetter = char.ToUpper(managerEntry.SchemaClassName[0]);
                        string type = firstLetter + managerEntry.SchemaClassName.Substring(1);

                        record.ManagerAccType = type;
                        // Both values are cached together, so a later call for either field with
                        // the same manager DN reads the cache. On a cache hit the record fields
                        // are not filled.
                        fieldParams.managerCache.Add(managerDN, new ManagerData(type, description));

                        return description;
                    }
                } else {
                    return fieldParams.managerCache[managerDN].Description;
                }
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// Mirrors GetManagerDesc: it does the same bind and fills the same record fields and cache
        /// entry, but returns the type instead of the description.
        /// </summary>
        private static object GetManagerAccType(SearchResult value, ReportRecord record, FieldParams fieldParams) {
            string managerDN = GetManager(value);
            if (!string.IsNullOrEmpty(managerDN)) {
                if (!fieldParams.managerCache.ContainsKey(managerDN)) {
                    using (DirectoryEntry managerEntry = GetManagerEntry(managerDN, fieldParams)) {
                        char firstLetter = char.ToUpper(managerEntry.SchemaClassName[0]);

                        string type = firstLetter + managerEntry.SchemaClassName.Substring(1);

                        string description = string.Empty;

                        if (managerEntry.Properties.Contains("description")) {
                            description = Convert.ToString(managerEntry.Properties["description"].Value);
                        }

                        record.ManagerDesc = description;

                        record.ManagerAccType = type;
                        fieldParams.managerCache.Add(managerDN, new ManagerData(type, description));

                        return type;
                    }
                } else {
                    return fieldParams.managerCache[managerDN].AccountType;
                }
            } else {
                return string.Empty;
            }
        }
    }
}
