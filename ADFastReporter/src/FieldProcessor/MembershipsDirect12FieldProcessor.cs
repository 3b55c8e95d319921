/*
 * Returns the object's direct group memberships from BelongsToGroupsHelper.GetDirectMemberOf, each
 * formatted by ADHelper.ProcessDN with the configured DN format. They are joined by a semicolon
 * and line break. A deleted object gives an empty string.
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
    public class MembershipsDirect12FieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return "";
            List<string> directMemberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, directoryEntry, record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);
            StringBuilder sb = new StringBuilder();
            // Order follows the helper's list; nothing is sorted or deduplicated here.
            for (int i = 0; i < directMemberOf.Count; i++)
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(directMemberOf[i], fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            return sb.ToString();
        }
    }
}
