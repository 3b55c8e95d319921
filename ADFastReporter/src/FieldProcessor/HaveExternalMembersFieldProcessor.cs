/*
 * Decides whether a group has any member that is a foreign security principal, and returns false
 * at once for an object ADHelper.IsDeleted reports as deleted. The group's member attribute is
 * read from its own entry in ranged chunks. Each member DN in a chunk is bound through the global
 * catalog address so its schema class can be read. The first foreign security principal ends the
 * search with true. After one open-ended range request the loop stops.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;
using System.Linq;

namespace ADFastReporter.FieldProcessor
{
    public class HaveExternalMembersFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return false;
            return HaveExternalMembers(value, fieldParams.connection, fieldParams.gcIp);
        }

        private bool HaveExternalMembers(SearchResult searchResult, Connection connection, string gcIp)
        {
            using (DirectoryEntry entry = searchResult.GetDirectoryEntry())
            using (var searcher = new DirectorySearcher(entry, "objectClass=*"))
            {
                searcher.PageSize = 1000;
                searcher.CacheResults = false;
                // Base scope returns only this group's own entry, which carries the ranged member
                // values.
                searcher.SearchScope = System.DirectoryServices.SearchScope.Base;
                var stopLoop = false;
                var lastAttempt = false;
                // lastIndex and currentIndex bound the next window: first 0-999, then 1000-1998,
                // then 1999-2997, each step adding 999.
                var lastIndex = 0;
                var currentIndex = 999;
                string propName = string.Empty;

                while (!stopLoop)
                {
                    // Once an exact window is missing from the result, one open-ended request from
                    // the same start (for example member;Range=1000-*) fetches whatever is left.
                    if (lastAttempt)
                        propName = "member;Range=" + lastIndex.ToString() + "-*";
                    else
                        propName = "member;Range=" + lastIndex.ToString() + "-" + currentIndex.ToString();
                    searcher.PropertiesToLoad.Clear();
                    searcher.PropertiesToLoad.Add(propName);
                    SearchResult result = searcher.FindOne();
                    // A returned exact window means more values may follow, so the window moves
                    // on. After the open-ended request the loop ends whether or not it returned
                    // values.
                    if (result.Properties.Contains(propName))
                    {
                        foreach (string memberDN in result.Properties[propName])
                        {
                            // Slashes in the DN are escaped so they do not split the ADsPath. Null
                            // credentials bind as the current user.
                            using (DirectoryEntry objRootDSE = new DirectoryEntry(
                                $"LDAP://{gcIp}/{memberDN.Replace("/", "\\/")}",
                                connection.UseCurrentUser ? null : connection.Username,
                                connection.UseCurrentUser ? null : connection.Password, AuthenticationTypes.ServerBind | AuthenticationTypes.Secure))
                            {
                                if (objRootDSE.SchemaClassName.ToLower().Equals("foreignsecurityprincipal"))
                                    return true;
                            }
                        }
                        lastIndex = currentIndex + 1;
                        currentIndex += 999;
                        stopLoop = lastAttempt;
                    }
                    else
                    {
                        stopLoop = lastAttempt;
                        if (!lastAttempt)
                            lastAttempt = true;
                    }
                }
            }
            return false;
        }
    }
}
