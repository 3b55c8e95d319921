/*
 * Lists or counts the directory objects whose manager or managedBy attribute points at the current
 * object. The first request for either field runs one paged search from the root entry. That
 * search caches the processed, sorted DNs in record.ManagedAccount, so the count field and the
 * list field of one record share a single query. A null list means the search has not run yet.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;
using System.Linq;

namespace ADFastReporter.Models.ReportFields {
    public static class ManagedAccountsReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            switch (field.DataType) {
                case FieldDataTypes.MANAGED_ACC_COUNT:
                    return GetManagedAccCount(fieldParams, value, fieldParams.record);
                case FieldDataTypes.MANAGED_ACC:
                    return GetManagedAcc(fieldParams, value, fieldParams.record);
                default:
                    throw new ArgumentException("Unknown data type for ManagedAccountsReportField field. DataType = " + field.DataType.ToString());
            }
        }

        /// <summary>
        /// Runs the search with countOnly set only when nothing is cached, then counts the list.
        /// When the object has no distinguishedname the list stays empty and the count is 0.
        /// </summary>
        private static int GetManagedAccCount(FieldParams fieldParams, SearchResult value, ReportRecord record) {
            if (record.ManagedAccount == null) {
                GetManagedAcc(fieldParams, value, record, true);
            }
            return record.ManagedAccount.Count();
        }

        private static string GetManagedAcc(FieldParams fieldParams, SearchResult value, ReportRecord record, bool countOnly = false) {
            if (record.ManagedAccount == null) {
                record.ManagedAccount = new System.Collections.Generic.List<string>();

                // The list is created before the DN check, so a missing DN leaves an empty list
                // that later calls reuse instead of searching again.
                string DN = "";
                if (value.Properties.Contains("distinguishedname")) {
                    DN = Convert.ToString(value.Properties["distinguishedname"][0]);
                } else {
                    return string.Empty;
                }

                // Special characters are escaped before the DN goes into the filter, where it
                // fills both {0} slots.
                DN = ADHelper.FixLdapSpecialChars(DN);

                try {
                    using (DirectorySearcher clsSearcher = new DirectorySearcher(fieldParams.rootEntry)) {
                        // A non-zero page size makes the searcher page through large result sets.
                        clsSearcher.PageSize = 1000;
                        clsSearcher.PropertiesToLoad.Add("distinguishedname");
                        clsSearcher.Filter = string.Format("(|(manager={0})(managedBy={0}))", DN);
                        clsSearcher.CacheResults = false;
                        using (SearchResultCollection allUsers = clsSearcher.FindAll()) {
                            string GRP = string.Empty;
                            foreach (SearchResult User in allUsers) {
                                if (User.Properties.Contains("distinguishedname")) {
                                    GRP = Convert.ToString(User.Properties["distinguishedname"][0]);
                                    GRP = ADHelper.ProcessDN(GRP, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat);
                                    record.ManagedAccount.Add(GRP);
                                }
                            }
                        }
                    }
                } catch (Exception) {
                }
                // Search failures are swallowed, so entries added before an error are kept and
                // sorted like a full result.
                record.ManagedAccount.Sort();
            }

            // Entries are joined with a semicolon and line break, so entries A and B give "A;"
            // then B on the next line. The count path returns empty because it needs only the
            // cached list.
            return !countOnly ? string.Join(";" + Environment.NewLine, record.ManagedAccount.ToArray()) : string.Empty;
        }
    }
}
