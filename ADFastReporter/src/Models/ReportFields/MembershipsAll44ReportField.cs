/*
 * Lists every group an object belongs to, direct and inherited, as formatted DNs separated by a
 * semicolon and line break. Deleted objects yield an empty string.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.Models.ReportFields {
    public static class MembershipsAll44ReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                return "";
            }

            var memberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, fieldParams.directoryEntry, fieldParams.record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);
            var groups = new System.Collections.Generic.List<string>();

            // The inherited set is computed once per record and shared with the inherited-only
            // field through record.InheritedMemberOf. This field stores it in collection order,
            // unsorted.
            if (fieldParams.record.InheritedMemberOf == null) {
                fieldParams.record.InheritedMemberOf = new System.Collections.Generic.List<string>();

                foreach (string p in memberOf) {
                    ADFastReporter.Core.BelongsToGroupsHelper.GetInheritedMemberships(fieldParams.domainControllerName, fieldParams.connection, fieldParams.groupCache, groups, p);
                }

                fieldParams.record.InheritedMemberOf.AddRange(groups);
            } else {
                groups.AddRange(fieldParams.record.InheritedMemberOf);
            }

            // Direct groups are added after the cached copy was taken, so the cache holds
            // inherited groups only.
            groups.AddRange(memberOf);
            groups.Sort();

            var sb = new StringBuilder();
            // Distinct drops groups reached both directly and through nesting: direct [B] and
            // inherited [A, B] print A, then B once.
            foreach (var g in groups.Distinct()) {
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(g, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            }

            return sb.ToString();
        }
    }
}
