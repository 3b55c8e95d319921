/*
 * Lists an object's direct group memberships in the order BelongsToGroupsHelper.GetDirectMemberOf
 * returns them. Each DN is formatted through ProcessDN, and the DNs are joined by a semicolon and
 * line break. Deleted objects yield an empty string.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace ADFastReporter.Models.ReportFields {
    public static class MembershipsDirect12ReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                return "";
            }

            var memberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, fieldParams.directoryEntry, fieldParams.record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);
            var sb = new StringBuilder();

            for (int i = 0; i < memberOf.Count; i++) {
                // The separator is prepended only from the second item on, so a single group gives
                // no leading or trailing separator.
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(memberOf[i], fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            }

            return sb.ToString();
        }
    }
}
