/*
 * Reports whether a group's member list contains a foreignSecurityPrincipal. It reads member in
 * ranged chunks from the group's own entry and binds each member DN through the global catalog
 * address gcIp. Deleted objects return false without any query.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class HaveExternalMembersReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            //No need to count for deleted objects
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
            {
                return false;
            }

            return HaveExternalMembers(value, fieldParams.connection, fieldParams.gcIp);
        }

        private static bool HaveExternalMembers(SearchResult searchResult, Connection connection, string gcIp)
        {
            using (var entry = searchResult.GetDirectoryEntry())
            {
                // A base-scope search on the group itself is used because the ranged retrieval is
                // requested through the property name.
                using (var AttributeScopedQuerySearcher = new DirectorySearcher(entry, "objectClass=*"))
                {
                    AttributeScopedQuerySearcher.PageSize = 1000;
                    AttributeScopedQuerySearcher.CacheResults = false;
                    AttributeScopedQuerySearcher.SearchScope = SearchScope.Base;

                    bool isLastRange = false;
                    var needLastRange = false;
                    var lowRange = 0;
                    var highRange = 999;

                    string propName = string.Empty;

                    // Windows of 1000 values start at 0-999. After each found window the bounds
                    // advance so that the next requests are 1000-1998 and then 1999-2997.
                    while (!isLastRange)
                    {
                        propName = needLastRange ? "member;Range=" + lowRange.ToString() + "-*" : "member;Range=" + lowRange.ToString() + "-" + highRange.ToString();

                        AttributeScopedQuerySearcher.PropertiesToLoad.Clear();
                        AttributeScopedQuerySearcher.PropertiesToLoad.Add(propName);

                        SearchResult singleGroup = AttributeScopedQuerySearcher.FindOne();

                        // When the requested name is absent, the next pass asks for the open range
                        // "low-*". The loop ends if that is absent too, or once it has been read.
                        if (singleGroup.Properties.Contains(propName))
                        {
                            foreach (string gpoDnValue in singleGroup.Properties[propName])
                            {
                                using (var membersEntry = new DirectoryEntry("LDAP://" + gcIp + "/" + gpoDnValue.Replace("/", "\\/"),
                                 connection.UseCurrentUser ? null : connection.Username, connection.UseCurrentUser ? null : connection.Password,
                                 AuthenticationTypes.Secure))
                                {
                                    // The first foreign member ends the search with true; the
                                    // schema class name is compared case-insensitively.
                                    if (membersEntry.SchemaClassName.ToLower().Equals("foreignsecurityprincipal"))
                                        return true;
                                }
                            }

                            lowRange = highRange + 1;
                            highRange = highRange + 999;
                            isLastRange = needLastRange;
                        }
                        else
                        {
                            isLastRange = needLastRange;
                            if (!needLastRange)
                                needLastRange = true;
                        }
                    }
                }
            }
            // A group with no members asks for 0-999 and then 0-*, finds neither, and reaches
            // false.
            return false;
        }
    }
}
