/*
 * Lists every group the object belongs to, directly or through nesting, as one sorted,
 * deduplicated string of formatted DNs. A deleted object gives an empty string.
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
    public class MembershipsAll44FieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value))
                return "";
            List<string> directMemberOf = BelongsToGroupsHelper.GetDirectMemberOf(value, field, directoryEntry, record, fieldParams.primaryGroupCache, fieldParams.connection, fieldParams.gcIp);
            List<string> tmpList = new List<string>();
            // Nested memberships are worked out once per record and stored in
            // record.InheritedMemberOf. Any later field on the same record reuses them instead of
            // walking the groups again.
            if (record.InheritedMemberOf == null)
            {
                record.InheritedMemberOf = new List<string>();
                foreach (string memberDN in directMemberOf)
                {
                    BelongsToGroupsHelper.GetInheritedMemberships(
                        fieldParams.domainControllerName, fieldParams.connection, fieldParams.groupCache, tmpList, memberDN);
                }
                record.InheritedMemberOf.AddRange(tmpList);
            }
            else
                tmpList.AddRange(record.InheritedMemberOf);
            // Direct groups are added only after the cache is filled, so the cache holds nested
            // groups alone.
            tmpList.AddRange(directMemberOf);
            tmpList.Sort();
            StringBuilder sb = new StringBuilder();
            // Sorting first puts duplicates next to each other before Distinct. For example,
            // direct B, A and nested C, A give A, B, C.
            foreach (string DN in tmpList.Distinct())
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(DN, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            return sb.ToString();
        }
    }
}
