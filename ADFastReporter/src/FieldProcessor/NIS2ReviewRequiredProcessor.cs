/*
 * Decides whether an account's row should be flagged for review. It returns true as soon as one
 * check fires and false when none does. The checks run in this order: admincount above zero, an
 * employeeType containing Contractor, Vendor or External, at least one servicePrincipalName, a
 * last logon more than 90 days ago, and more than 50 group memberships. Only the last-logon check
 * calls ADHelper; the group check reads the MemberOf list already held on the record.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;

namespace ADFastReporter.FieldProcessor
{
    public class NIS2ReviewRequiredProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult searchResult,
            FieldParams parameters, DirectoryEntry directoryEntry, ReportRecord record)
        {
            if (searchResult.Properties.Contains("admincount") && Convert.ToInt32(searchResult.Properties["admincount"][0]) > 0)
            {
                return true; // Flag for review (Privileged Access: admincount > 0)
            }
            if (searchResult.Properties.Contains("employeeType"))
            {
                string empType = Convert.ToString(searchResult.Properties["employeeType"][0]);
                // Only the first employeeType value is tested, and string.Contains is
                // case-sensitive, so "contractor" in lower case does not match.
                if (empType.Contains("Contractor") || empType.Contains("Vendor") || empType.Contains("External"))
                {
                    return true;
                }
            }
            
            if (searchResult.Properties.Contains("servicePrincipalName")
                && searchResult.Properties["servicePrincipalName"].Count > 0)
            {
                 return true;
            }

            object lastLogon = ADHelper.GetLastLogon(searchResult, record, parameters.domainControllerName);
            // A result that is not a DateTime, or is DateTime.MinValue, skips the dormancy test,
            // so such an account is not flagged here. Example: a logon 91 days ago gives TotalDays
            // of about 91, which is over 90 and returns true; exactly 90 days does not.
            if (lastLogon is DateTime lastLogonDate && lastLogonDate != DateTime.MinValue)
            {
                if ((DateTime.Now - lastLogonDate).TotalDays > 90)
                {
                    return true; // Dormant accounts representing an attack vector
                }
            }
            
            if (record.MemberOf != null && record.MemberOf.Count > 50)
            {
                return true;
            }
            
            return false;
        }
    }
}
