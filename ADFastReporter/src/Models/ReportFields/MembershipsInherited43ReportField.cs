/*
 * Lists the groups an object belongs to only through nesting, sorted, formatted through ProcessDN
 * and joined by a semicolon and line break. Deleted objects yield an empty string.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.Models.ReportFields {
    public static class MembershipsInherited43ReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                return string.Empty;
            }

            // record.InheritedMemberOf is shared with the all-memberships field, so whichever
            // field runs first fills it and the other reuses it. Null means not yet computed.
            if (fieldParams.record.InheritedMemberOf == null) {
                fieldParams.record.InheritedMemberOf = new System.Collections.Generic.List<string>();

                var groups = new System.Collections.Generic.List<string>();
                var memberOf = ADFastReporter.Core.BelongsToGroupsHelper.GetDirectMemberOf(value, field, fieldParams.directoryEntry, fieldParams.record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);

                for (int i = 0; i < memberOf.Count; i++) {
                    // Each direct group is expanded into its nested parents, which are collected
                    // in groups using the shared groupCache. The direct groups themselves are not
                    // added.
                    ADFastReporter.Core.BelongsToGroupsHelper.GetInheritedMemberships(fieldParams.domainControllerName, fieldParams.connection, fieldParams.groupCache, groups, memberOf[i]);
                }
                // The list is sorted before caching; a list first filled by the all-memberships
                // field is used in its stored order.
                groups.Sort();

                fieldParams.record.InheritedMemberOf.AddRange(groups);
            }

            var sb = new StringBuilder();
            for (int i = 0; i < fieldParams.record.InheritedMemberOf.Count; i++) {
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(fieldParams.record.InheritedMemberOf[i], fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            }

            return sb.ToString();
        }
    }
}
