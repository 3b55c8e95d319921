/*
 * Returns a group's inherited members through GroupMembersHelper.GetInheritedMembers, or an empty
 * string when ADHelper.IsDeleted flags the object under the includeDeletedObjects setting.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MembersInherited56ReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            return ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value) ? string.Empty : GroupMembersHelper.GetInheritedMembers(value, fieldParams.record, fieldParams);
        }
    }
}
