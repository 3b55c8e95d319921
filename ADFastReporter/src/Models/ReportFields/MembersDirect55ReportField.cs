/*
 * Returns a group's direct members through GroupMembersHelper.GetGroupMembers, or an empty string
 * when ADHelper.IsDeleted flags the object under the includeDeletedObjects setting.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MembersDirect55ReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value) ? string.Empty : GroupMembersHelper.GetGroupMembers(value, fieldParams.record, fieldParams);
        }
    }
}
