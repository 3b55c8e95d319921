/*
 * Returns a group's direct members through GroupMembersHelper.GetGroupMembers. Gives an empty
 * string when ADHelper.IsDeleted reports the object as deleted.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class MembersDirect55FieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return string.Empty;
            return GroupMembersHelper.GetGroupMembers(value, record, fieldParams);
        }
    }
}
