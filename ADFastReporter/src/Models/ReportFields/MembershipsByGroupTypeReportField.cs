/*
 * Lists an object's direct group memberships filtered by group type. Each case returns empty for
 * deleted objects and otherwise passes a bit mask to GetGroupsByType: 8 for universal, 4 for
 * domain local, 2 for global, and int.MinValue for both security and distribution. The
 * distribution case inverts the test. Each group DN is bound through the global catalog to read
 * groupType, and matches are appended to the record list for that type. The result is the matched
 * DNs joined by a semicolon and line break.
 */
using ADFastReporter.Core;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.Models.ReportFields {
    public static class MembershipsByGroupTypeReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            switch (field.DataType) {
                case FieldDataTypes.MEMBER_UNIVERSAL:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                        return string.Empty;
                    }
                    return GetGroupsByType(fieldParams, value, 8, field, fieldParams.directoryEntry, fieldParams.record.MemberOfUniversal, fieldParams.record);
                case FieldDataTypes.MEMBER_DOMAIN_LOCAL:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                        return string.Empty;
                    }
                    return GetGroupsByType(fieldParams, value, 4, field, fieldParams.directoryEntry, fieldParams.record.MemberOfLocal, fieldParams.record);
                case FieldDataTypes.MEMBER_GLOBAL:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                        return string.Empty;
                    }
                    return GetGroupsByType(fieldParams, value, 2, field, fieldParams.directoryEntry, fieldParams.record.MemberOfGlobal, fieldParams.record);
                case FieldDataTypes.MEMBER_SECURITY:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                        return string.Empty;
                    }
                    // As a long, int.MinValue sets bit 31 and every higher bit, so the test passes
                    // when any of those bits is set. For a groupType read as a 32-bit int, that
                    // means a negative value.
                    return GetGroupsByType(fieldParams, value, int.MinValue, field, fieldParams.directoryEntry, fieldParams.record.MemberOfSecurity, fieldParams.record);
                case FieldDataTypes.MEMBER_DISTRIBUTION:
                    if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                        return string.Empty;
                    }
                    // Uses the same mask with opposite set, so only groups whose groupType has
                    // none of those bits, a non-negative value, are kept.
                    return GetGroupsByType(fieldParams, value, int.MinValue, field, fieldParams.directoryEntry, fieldParams.record.MemberOfDistribution, fieldParams.record, true);
                default:
                    throw new ArgumentException("Unknown data type for MembersByGroupType field. DataType = " + field.DataType.ToString());
            }
        }

        /// <summary>
        /// localMemberList is the record's list for this type; every call appends matches to it
        /// without checking what it already holds.
        /// </summary>
        private static string GetGroupsByType(FieldParams fieldParams, SearchResult value, int groupType, BaseReportField field, DirectoryEntry directoryEntry, List<string> localMemberList, ReportRecord record, bool opposite = false) {
            var memberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, directoryEntry, record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);
            var memberOfType = new List<string>();
            foreach (string d in memberOf) {
                // Each group is bound by DN at the global catalog address gcIp, with "/" escaped
                // as in any LDAP path.
                using (DirectoryEntry childEntry = new DirectoryEntry("LDAP://" + fieldParams.gcIp + "/" + d.Replace("/", @"\/"))) {
                    try {
                        // Explicit credentials are set only when the connection does not use the
                        // current user. The entry binds on first property access, so these
                        // settings take effect before the read below.
                        if (!fieldParams.connection.UseCurrentUser) {
                            childEntry.Username = fieldParams.connection.Username;
                            childEntry.Password = fieldParams.connection.Password;
                        }

                        childEntry.AuthenticationType = AuthenticationTypes.Secure;

                        // Groups without groupType are skipped, and a bind or read error drops
                        // only that group.
                        if (childEntry.Properties.Contains("groupType")) {
                            long groupTypeChild = Convert.ToInt64(childEntry.Properties["groupType"][0]);
                            if (!opposite) {
                                // Example for global (mask 2): a groupType of -2147483646 has bit
                                // 1 set, so the group is kept; a value of 4 is not.
                                if ((groupTypeChild & (long)groupType) != 0) {
                                    memberOfType.Add(d);
                                }
                            } else {
                                if ((groupTypeChild & (long)groupType) == 0) {
                                    memberOfType.Add(d);
                                }
                            }
                        }
                    } catch (Exception) {
                        /* not trapping this error*/
                    }
                }
            }

            localMemberList.AddRange(memberOfType);

            // Output keeps the order from GetDirectMemberOf, unsorted, and each DN passes through
            // ProcessDN.
            var sb = new StringBuilder();
            foreach (var r in memberOfType) {
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(r, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            }
            return sb.ToString();
        }
    }
}
