/*
 * Returns a group's inherited members through GroupMembersHelper.GetInheritedMembers. Gives an
 * empty string when ADHelper.IsDeleted reports the object as deleted.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class MembersInherited56FieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return string.Empty;
            return GroupMembersHelper.GetInheritedMembers(value, record, fieldParams);
        }
    }
}
