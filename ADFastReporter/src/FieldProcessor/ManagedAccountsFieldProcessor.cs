/*
 * Lists or counts the directory objects whose manager or managedBy attribute points at the current
 * object. The search runs once per record and its result is kept in record.ManagedAccount, so the
 * count field and the list field share one query, whichever asks first. Entries are formatted
 * through ADHelper.ProcessDN, sorted, and joined by a semicolon and line break.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace ADFastReporter.FieldProcessor
{
    public class ManagedAccountsFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            switch (field.DataType)
            {
                case FieldDataTypes.MANAGED_ACC_COUNT:
                    return GetManagedAccCount(fieldParams, value, record);
                case FieldDataTypes.MANAGED_ACC:
                    return GetManagedAcc( fieldParams, value, record);
                default:
                    throw new ArgumentException("Unknown data type for ManagedAccountsReportField field. DataType = " + field.DataType.ToString());
            }
        }
        private int GetManagedAccCount(FieldParams fieldParams, SearchResult value, ReportRecord record)
        {
            // A null list means the search has not run yet for this record. countOnly skips
            // building the joined string.
            if(record.ManagedAccount == null)
                GetManagedAcc( fieldParams, value, record, true);
            return record.ManagedAccount.Count();
        }
        private string GetManagedAcc( FieldParams fieldParams, SearchResult value, ReportRecord record, bool countOnly = false)
        {
            if (record.ManagedAccount == null)
            {
                // The list is created before the early return, so an object without a DN is cached
                // with no managed accounts and counts as 0.
                record.ManagedAccount = new List<string>();
                string userDN = "";
                if (value.Properties.Contains("distinguishedname"))
                    userDN = Convert.ToString(value.Properties["distinguishedname"][0]);
                else
                    return string.Empty;
                userDN = ADHelper.FixLdapSpecialChars(userDN);
                try
                {
                    using (DirectorySearcher searcher = new DirectorySearcher(fieldParams.rootEntry))
                    {
                        // A nonzero PageSize makes the search paged, so results beyond the
                        // server's per-query limit are still returned.
                        searcher.PageSize = 1000;
                        searcher.PropertiesToLoad.Add("distinguishedname");
                        // After escaping, a DN D gives the filter (|(manager=D)(managedBy=D)).
                        searcher.Filter = string.Format("(|(manager={0})(managedBy={0}))", userDN);
                        searcher.CacheResults = false;
                        using (SearchResultCollection results = searcher.FindAll())
                        {
                            string dn = string.Empty;
                            foreach (SearchResult sr in results)
                            {
                                if (sr.Properties.Contains("distinguishedname"))
                                {
                                    dn = Convert.ToString(sr.Properties["distinguishedname"][0]);
                                    dn = ADHelper.ProcessDN(dn, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat);
                                    record.ManagedAccount.Add(dn);
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                // Search errors are swallowed, so the list holds whatever was read before a
                // failure. It is sorted either way.
                record.ManagedAccount.Sort();
            }
            return countOnly ? string.Empty : string.Join(";" + Environment.NewLine, record.ManagedAccount.ToArray());
        }
    }
}
