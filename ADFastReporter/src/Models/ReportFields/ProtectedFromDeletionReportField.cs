/*
 * Reports whether an object is protected from deletion by looking for a matching deny rule in its
 * security descriptor. Deleted objects return false without reading the descriptor.
 */
using ADFastReporter.Core;
using System.DirectoryServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ADFastReporter.Models.ReportFields {
    public static class ProtectedFromDeletionReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            if (ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)) {
                return (bool)false;
            }
            return GetProtectedFromDeletion(value);
        }

        private static bool GetProtectedFromDeletion(SearchResult value) {
            bool result = false;
            // GetDirectoryEntry binds to the object again to read ObjectSecurity, and the entry is
            // disposed when the check ends.
            using (DirectoryEntry dirEntry = value.GetDirectoryEntry()) {
                ActiveDirectorySecurity sec = dirEntry.ObjectSecurity;
                if (sec != null) {
                    // Both explicit and inherited rules are scanned, with identities as SIDs, and
                    // the first matching deny rule ends the loop.
                    foreach (ActiveDirectoryAccessRule accessRule in sec.GetAccessRules(true, true, typeof(SecurityIdentifier))) {
                        if (accessRule.AccessControlType == AccessControlType.Deny) {
                            // The rights must equal one of the two combinations exactly, so a deny
                            // rule carrying any further right is not counted.
                            if ((int)accessRule.ActiveDirectoryRights == 65600) { // Delete | DeleteTree
                                result = true;
                                break;
                            } else if ((int)accessRule.ActiveDirectoryRights == 65602) { // Delete | DeleteTree | DeleteChild
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
