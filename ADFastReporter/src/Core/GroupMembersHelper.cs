using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;

namespace ADFastReporter.Core;

/// <summary>
/// Members of a group: direct (the member attribute plus the accounts whose primary group it
/// is), inherited (members of member groups, recursively) and both. The lists are computed once
/// per record and kept in ReportRecord.Members and ReportRecord.InheritedMembers.
/// </summary>
public static class GroupMembersHelper
{
    public static string GetGroupMembers(SearchResult value, ReportRecord record, FieldParams fieldParams)
    {
        List<string> memberList;

        if (record.Members == null)
        {
            using (DirectoryEntry entry = value.GetDirectoryEntry())
            {
                record.Members = GetGroupMembers(entry, fieldParams);
                if (value.Properties.Contains("objectSid"))
                {
                    // The last sub-authority of the SID is the group's RID. Accounts whose
                    // primaryGroupID equals it are members that the member attribute does not list.
                    byte[] sid = (byte[])value.Properties["objectSid"][0];
                    string primaryGroupID = BitConverter.ToUInt32(sid, sid.Length - 4).ToString();
                    GetPGMembers(record.Members, primaryGroupID, fieldParams);
                }
                else
                {
                    GlobalLogger.LogDebug("objectSid could not be found in SearchResult properties. Not possible to get primary group members.");
                }
            }
        }

        // Member names are shown sorted. The dictionary keys, which are DNs, are used only for
        // de-duplication.
        memberList = record.Members.Values.Select(member => member.Name).ToList();

        memberList.Sort();
        return string.Join(";" + Environment.NewLine, memberList.ToArray());
    }

    public static string GetInheritedMembers(SearchResult value, ReportRecord record, FieldParams fieldParams)
    {
        if (record.Members == null)
            GetGroupMembers(value, record, fieldParams);

        if (record.InheritedMembers == null)
        {
            record.InheritedMembers = new Dictionary<string, MemberData>();

            foreach (string memberDN in record.Members.Keys)
                GetInheritedMembers(record.InheritedMembers, memberDN, record.Members[memberDN], 0, fieldParams);
        }

        List<string> inheritedMembersList = record.InheritedMembers.Values.Select(member => member.Name).ToList();

        inheritedMembersList.Sort();

        return string.Join(";" + Environment.NewLine, inheritedMembersList.ToArray());
    }

    public static string GetGroupMembersAll(SearchResult value, ReportRecord record, FieldParams fieldParams)
    {
        List<MemberData> members = new List<MemberData>();
        if (record.InheritedMembers == null)
            GetInheritedMembers(value, record, fieldParams);

        members.AddRange(record.Members.Values.ToList());
        members.AddRange(record.InheritedMembers.Values.ToList());

        List<string> memberList = members.Select(member => member.Name).ToList();

        memberList.Sort();
        // Direct and inherited members are merged, sorted, and de-duplicated by displayed name.
        return string.Join(";" + Environment.NewLine, memberList.Distinct().ToArray());
    }

    public static int GetGroupMembersCount(SearchResult value, ReportRecord record, FieldParams fieldParams)
    {
        if (record.Members == null)
            GetGroupMembers(value, record, fieldParams);

        return record.Members.Count();
    }

    public static int GetGroupMembersCountAll(SearchResult value, ReportRecord record, FieldParams fieldParams)
    {
        if (record.Members == null)
            GetGroupMembers(value, record, fieldParams);

        if (record.InheritedMembers == null)
            GetInheritedMembers(value, record, fieldParams);

        // The inherited set never contains direct members, because level-0 entries are not added
        // there.
        return record.Members.Count() + record.InheritedMembers.Count();
    }

    private static void GetPGMembers(Dictionary<string, MemberData> members, string primaryGroupID, FieldParams fieldParams)
    {
        try
        {
            using (DirectorySearcher searcher = new DirectorySearcher(fieldParams.rootEntry))
            {
                searcher.Filter = "primaryGroupID=" + primaryGroupID;
                searcher.PageSize = 1000;
                searcher.PropertiesToLoad.Add("distinguishedName");

                using (SearchResultCollection results = searcher.FindAll())
                {
                    foreach (SearchResult sr in results)
                    {
                        // Add throws if a primary-group member is also found in the member
                        // attribute. The catch below then stops adding the remaining members.
                        members.Add((string)sr.Properties["distinguishedName"][0], new MemberData(ADHelper.ProcessDN((string)sr.Properties["distinguishedName"][0], fieldParams.dnFormat)));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            GlobalLogger.LogError(ex, "Unexpected error while locating objects that use this group as primary group");
        }
    }

    private static Dictionary<string, MemberData> GetGroupMembers(DirectoryEntry entry, FieldParams fieldParams)
    {
        Dictionary<string, MemberData> groupMemberList = new Dictionary<string, MemberData>();
        Connection connection = fieldParams.connection;

        using (DirectorySearcher searcher = new DirectorySearcher(entry, "objectClass=*"))
        {
            searcher.PageSize = 1000;
            searcher.CacheResults = false;
            searcher.SearchScope = SearchScope.Base;

            bool rangeFinished = false;
            bool firstZero = false;
            int currentRange1 = 0;
            int currentRange2 = 999;

            string rangeString = string.Empty;

            while (!rangeFinished)
            {
                // Fixed windows first, then one open-ended "start-*" request once a window is not
                // returned under its exact name, then the loop stops.
                rangeString = firstZero ? "member;Range=" + currentRange1 + "-*" : "member;Range=" + currentRange1 + "-" + currentRange2;

                searcher.PropertiesToLoad.Clear();
                searcher.PropertiesToLoad.Add(rangeString);

                SearchResult result = searcher.FindOne();

                if (result.Properties.Contains(rangeString))
                {
                    foreach (object curObj in result.Properties[rangeString])
                    {
                        string memberDN = (string)curObj;

                        using (DirectoryEntry memberEntry = new DirectoryEntry("LDAP://" + fieldParams.gcIp + "/" +
                            memberDN.Replace("/", "\\/"),
                            connection.UseCurrentUser ? null : connection.Username,
                            connection.UseCurrentUser ? null : connection.Password,
                            AuthenticationTypes.Secure))
                        {
                            string schemaClassName = string.Empty;
                            string distinguishedName = string.Empty;
                            // If the member cannot be bound, its raw DN is used as the key, and the
                            // schema class stays empty, so it is never treated as a group or a
                            // foreign principal.
                            try
                            {
                                schemaClassName = memberEntry.SchemaClassName.ToLower();
                                distinguishedName = (string)memberEntry.Properties["distinguishedName"].Value;
                            }
                            catch (Exception ex)
                            {
                                GlobalLogger.LogError(ex, "Failed to bind group member from '" + entry.Path + "'. Member - '" + memberDN + "'");
                                // no permissions or object does not exist specified in member property maybe?
                                distinguishedName = memberDN;
                            }

                            // Foreign principals are shown by the name found for their SID instead
                            // of their DN. If the lookup throws, they are listed by DN.
                            if (schemaClassName.Equals("foreignsecurityprincipal"))
                            {
                                try
                                {
                                    string name = GetNameFromSID((byte[])memberEntry.Properties["objectSid"].Value,
                                        fieldParams.domainControllerName, distinguishedName);

                                    groupMemberList.Add(distinguishedName,
                                        new MemberData(ADHelper.ProcessDN(name, fieldParams.dnFormat), schemaClassName));
                                    continue;
                                }
                                catch (Exception ex)
                                {
                                    GlobalLogger.LogError(ex, "Unexpected error encountered during foreign SID lookup procedure.");
                                    // no permissions or fake member maybe?
                                }
                            }

                            // Dictionary.Add throws if two member values lead to the same DN.
                            groupMemberList.Add(distinguishedName,
                                new MemberData(ADHelper.ProcessDN(distinguishedName, fieldParams.dnFormat), schemaClassName));
                        }
                    }

                    currentRange1 = currentRange2 + 1;
                    currentRange2 += 999;

                    rangeFinished = firstZero;
                }
                else
                {
                    rangeFinished = firstZero;

                    if (!firstZero)
                        firstZero = true;
                }
            }
        }

        return groupMemberList;
    }

    private static void GetInheritedMembers(Dictionary<string, MemberData> inheritedMembers, string memberDN, MemberData memberData, int level, FieldParams fieldParams)
    {
        Connection connection = fieldParams.connection;

        // The visited check keeps nested or circular groups from being walked twice. Level 0 is a
        // direct member and is not added, because it is already in record.Members.
        if (!inheritedMembers.ContainsKey(memberDN))
        {
            try
            {
                if (level > 0)
                    inheritedMembers.Add(memberDN, memberData);

                // Only members whose bound schema class is "group" are expanded.
                if (memberData.SchemaName.Equals("group"))
                {
                    using (DirectoryEntry entry = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/" + memberDN.Replace("/", "\\/"),
                        connection.UseCurrentUser ? null : connection.Username,
                        connection.UseCurrentUser ? null : connection.Password,
                        AuthenticationTypes.Secure))
                    {
                        Dictionary<string, MemberData> memberList = GetGroupMembers(entry, fieldParams);

                        foreach (string subMemberDN in memberList.Keys)
                            GetInheritedMembers(inheritedMembers, subMemberDN, memberList[subMemberDN], level + 1, fieldParams);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLogger.LogError(ex, "Unexpected error while getting members for object " + memberDN);
            }
        }
    }

    /// <summary>
    /// Looks the SID up as objectSid in the global catalog of dcName and returns the DN of the
    /// object found. Throws when nothing is found, so the caller can fall back to dn.
    /// </summary>
    private static string GetNameFromSID(byte[] sid, string dcName, string dn)
    {
        StringBuilder filter = new StringBuilder("(objectSid=");
        foreach (byte b in sid)
            filter.Append("\\" + b.ToString("x2"));
        filter.Append(")");

        using (DirectoryEntry root = new DirectoryEntry("LDAP://" + dcName + ":3268"))
        using (DirectorySearcher searcher = new DirectorySearcher(root, filter.ToString(), new string[] { "distinguishedName" }, SearchScope.Subtree))
        {
            SearchResult result = searcher.FindOne();
            if (result == null)
                throw new ApplicationException("No object with the SID of " + dn + " found");
            return Convert.ToString(result.Properties["distinguishedName"][0]);
        }
    }
}
