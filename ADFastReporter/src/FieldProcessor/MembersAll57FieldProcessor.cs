/*
 * Returns all members of a group through GroupMembersHelper.GetGroupMembersAll. Gives an empty
 * string when ADHelper.IsDeleted reports the object as deleted.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    public class MembersAll57FieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return string.Empty;
            return GroupMembersHelper.GetGroupMembersAll(value, record, fieldParams);
        }
    }
}
