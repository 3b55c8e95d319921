using System.DirectoryServices;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.Core;

public class BelongsToGroupsHelper
{
    /// <summary>
    /// The user setting UseGCUniversalGroups, set by the Generator for each run.
    /// </summary>
    public static bool UseGCUniversalGroups { get; set; }

    /// <summary>
    /// Gets memberships of a user or group
    /// </summary>
    /// <param name="searchResult"></param>
    /// <param name="field"></param>
    /// <param name="connection"></param>
    /// <param name="directoryEntry"></param>
    /// <returns></returns>
    public static List<string> GetDirectMemberOf(SearchResult searchResult, BaseReportField field, DirectoryEntry directoryEntry, ReportRecord record, Dictionary<int, string> primaryGroupCache, Connection connection, string gcIp)
    {
        List<string> groupMemberships;

        if (record.MemberOf is null)
        {
            groupMemberships = new List<string>();

            string memberOfDN = "";

            //get classic memberOf (uses distinguishedname)
            foreach (var MemberOfItem in searchResult.Properties["memberof"])
            {
                memberOfDN = Convert.ToString(MemberOfItem);
                groupMemberships.Add(memberOfDN);
            }

            //get also primary group
            foreach (var primaryGroupItem in searchResult.Properties[field.ExtraNames[0]])
            {
                memberOfDN = ADHelper.GetPrimaryGroup(
                    Convert.ToInt32(primaryGroupItem),
                    (byte[])searchResult.Properties["objectsid"][0],
                    directoryEntry,
                    primaryGroupCache
                );
                groupMemberships.Add(memberOfDN);
            }

            //get universal groups from GC
            if (UseGCUniversalGroups && searchResult.Properties.Contains(field.ExtraNames[2]))//object distinguishedName
            {
                GetUniversalGroupsGC((string)searchResult.Properties[field.ExtraNames[2]][0], groupMemberships, connection, gcIp);
            }

            groupMemberships.Sort();

            //cache the direct memberOf of this user/group
            record.MemberOf = new();
            record.MemberOf.AddRange(groupMemberships);

            return groupMemberships;
        }
        else
        {
            return record.MemberOf;
        }
    }

    /// <summary>
    /// Connects to Global Catalog to get the universal groups (memberOf property)
    /// </summary>
    /// <param name="DN">Distinguished name of the user or group</param>
    /// <param name="memberList"></param>
    /// <param name="connection"></param>
    private static void GetUniversalGroupsGC(string DN, List<string> memberList, Connection connection, string gcIp)
    {
        try
        {
            using (var Entry = new DirectoryEntry($"LDAP://{gcIp}/{DN.Replace("/", @"\/")}",
                       connection.UseCurrentUser ? null : connection.Username,
                       connection.UseCurrentUser ? null : connection.Password,
                       AuthenticationTypes.Secure))
            {
                if (Entry.Properties.Contains("memberOf"))
                {
                    foreach (var MemberOfItem in Entry.Properties["memberOf"])
                    {
                        var item = Convert.ToString(MemberOfItem);
                        // A group already present from memberOf is not added twice.
                        if (!memberList.Contains(item))
                        {
                            memberList.Add(item);
                        }
                    }
                }
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Recursively collects nested groups
    /// </summary>
    /// <param name="domainControllerName"></param>
    /// <param name="connection"></param>
    /// <param name="GroupCache"></param>
    /// <param name="inheritedMemberships"></param>
    /// <param name="currentGroup"></param>
    /// <param name="level"></param>
    /// <param name="parentGroup"></param>
    public static void GetInheritedMemberships(string domainControllerName, Connection connection, Dictionary<string, List<string>> GroupCache, List<string> inheritedMemberships, string currentGroup, int level = 0, string parentGroup = "", bool cached = false)
    {
        //we have already inspected this group, no more work is needed
        if (inheritedMemberships.Contains(currentGroup))
        {
            return;
        }

        //if we are not looking for direct groups, we add the item to inherited groups
        if (level > 0)
        {
            inheritedMemberships.Add(currentGroup);
        }

        //register this group as a nested group of its parent
        if ((level > 0) && (!string.IsNullOrEmpty(parentGroup)) && (!cached))
        {
            if (!GroupCache.TryGetValue(parentGroup, out var list) || list is null)
            {
                GroupCache[parentGroup] = new List<string>();
            }

            GroupCache[parentGroup].Add(currentGroup);
        }

        if (!GroupCache.TryGetValue(currentGroup, out var groupsCached))
        {
            // A null entry marks the group as in progress or as having no memberOf. Other paths
            // treat it as a group with nothing to expand.
            GroupCache.TryAdd(currentGroup, null);

            try
            {
                using (var Entry = new DirectoryEntry($"LDAP://{domainControllerName}/{currentGroup.Replace("/", @"\/")}",
                           connection.UseCurrentUser ? null : connection.Username,
                           connection.UseCurrentUser ? null : connection.Password,
                           AuthenticationTypes.Secure))
                {
                    if (Entry.Properties.Contains("memberOf"))
                    {
                        List<string> memberOfGroups = new List<string>();
                        foreach (var MemberOfItem in Entry.Properties["memberOf"])
                        {
                            var item = Convert.ToString(MemberOfItem);
                            memberOfGroups.Add(item);
                            GetInheritedMemberships(domainControllerName, connection, GroupCache, inheritedMemberships, item, level + 1, currentGroup);
                        }

                        // A failed bind leaves the entry null, so the group is never fetched
                        // again.
                        GroupCache[currentGroup] = memberOfGroups;
                    }
                }
            }
            catch (Exception) { }

        }
        else //if we have already processed this group, we already have the nested groups inspected
        {
            if (groupsCached is not null)
            {
                foreach (var currentParentGroup in groupsCached)
                {
                    GetInheritedMemberships(domainControllerName, connection, GroupCache, inheritedMemberships, currentParentGroup, level + 1, currentGroup, true);
                }
            }
        }
    }
}
