/*
 * Filters an object's direct group memberships by group type: universal, domain local, global,
 * security or distribution. Each direct group's entry is bound through the global catalog address
 * and its groupType bits are tested. Matching DNs are appended to the record's list for that type.
 * The same DNs are returned formatted and joined by a semicolon and line break. A deleted object
 * gives an empty string for every type.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.FieldProcessor
{
    public class MembershipsByGroupFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            switch(field.DataType)
            {
                case FieldDataTypes.MEMBER_UNIVERSAL:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                        return string.Empty;
                    // Each case pairs its data type with the groupType bit it tests: 8 for
                    // universal, 4 for domain local, 2 for global.
                    return GetGroupsByType(fieldParams, value, 8, field, directoryEntry, record.MemberOfUniversal, record);
                case FieldDataTypes.MEMBER_DOMAIN_LOCAL:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                        return string.Empty;
                    return GetGroupsByType(fieldParams, value, 4, field, directoryEntry, record.MemberOfLocal, record);
                case FieldDataTypes.MEMBER_GLOBAL:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                        return string.Empty;
                    return GetGroupsByType(fieldParams, value, 2, field, directoryEntry, record.MemberOfGlobal, record);
                case FieldDataTypes.MEMBER_SECURITY:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                        return string.Empty;
                    // int.MinValue has only the top bit set, so security keeps groups with that
                    // bit. Distribution reuses the same mask with opposite set, keeping groups
                    // without it.
                    return GetGroupsByType(fieldParams, value, int.MinValue, field, directoryEntry, record.MemberOfSecurity, record);
                case FieldDataTypes.MEMBER_DISTRIBUTION:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                        return string.Empty;
                    return GetGroupsByType(fieldParams, value, int.MinValue, field, directoryEntry, record.MemberOfDistribution, record, true);
                default:
                    throw new ArgumentException("Unknown data type for MembersByGroupType field. DataType = " + field.DataType.ToString());
            }           
        }
        private string GetGroupsByType(FieldParams fieldParams, SearchResult value, int groupType, BaseReportField field, DirectoryEntry directoryEntry, List<string> localMemberList, ReportRecord record, bool opposite = false)
        {
            List<string> membersList = new List<string>();
            var directMemberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, directoryEntry, record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);
            foreach (var DN in directMemberOf)
            {
                // Credentials and authentication type are set after construction but before the
                // first property read, which is when the bind happens, so they still apply.
                using (DirectoryEntry memberEntry = new DirectoryEntry($"LDAP://{fieldParams.gcIp}/{DN.Replace("/", "\\/")}"))
                {
                    // An error reading one group skips only that group.
                    try
                    {
                        if (!fieldParams.connection.UseCurrentUser)
                        {
                            memberEntry.Username = fieldParams.connection.Username;
                            memberEntry.Password = fieldParams.connection.Password;
                        }
                        memberEntry.AuthenticationType = AuthenticationTypes.ServerBind | AuthenticationTypes.Secure;
                        if (memberEntry.Properties.Contains("groupType"))
                        {
                            // groupType is widened to long and masked. For example, -2147483646
                            // has the top bit and the bit of value 2 set, so it is listed as
                            // global and security but not distribution.
                            var ret = Convert.ToInt64(memberEntry.Properties["groupType"][0]);
                            if (!opposite)
                            {
                                if ((ret & groupType) != 0)
                                    membersList.Add(DN);
                            }
                            else
                            {
                                if ((ret & groupType) == 0)
                                    membersList.Add(DN);
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            // The returned text keeps the order of the direct membership list, without sorting.
            localMemberList.AddRange(membersList);
            StringBuilder sb = new StringBuilder();
            foreach (string DN in membersList)
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(DN, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            return sb.ToString();
        }
    }
}
