/*
 * Returns true when an object looks privileged: first when its adminCount is above zero, otherwise
 * when any MemberOf entry on the record contains one of four administrative group names. The test
 * is a case-sensitive substring match anywhere in the string, so a DN such as
 * 'CN=Administrators,CN=Builtin,DC=x' counts. A missing adminCount together with a null or
 * non-matching MemberOf gives false.
 */
using System;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;

namespace ADFastReporter.FieldProcessor;

public class HasAdminPrivilegesProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, System.DirectoryServices.SearchResult searchResult, FieldParams parameters, System.DirectoryServices.DirectoryEntry directoryEntry, ReportRecord record)
    {
        // Check AdminCount first (fastest method)
        if (searchResult.Properties.Contains("admincount") && 
            Convert.ToInt32(searchResult.Properties["admincount"][0]) > 0)
        {
            return true;
        }
        
        // For users, check group memberships
        if (record.MemberOf != null)
        {
            foreach (string memberOf in record.MemberOf)
            {
                if (memberOf.Contains("Domain Admins") || 
                    memberOf.Contains("Enterprise Admins") || 
                    memberOf.Contains("Schema Admins") ||
                    memberOf.Contains("Administrators"))
                {
                    return true;
                }
            }
        }
        
        return false;
    }
}
