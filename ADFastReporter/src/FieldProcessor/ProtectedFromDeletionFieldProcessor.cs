/*
 * Reports whether an object carries one of two specific deny entries in its security descriptor.
 * Objects that ADHelper.IsDeleted reports as deleted return false immediately. Every other object
 * is bound to its own DirectoryEntry and its access rules are scanned.
 */
using System.DirectoryServices;
using System.Security.AccessControl;
using System.Security.Principal;
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;

namespace ADFastReporter.FieldProcessor;
public class ProtectedFromDeletionFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        return ADHelper.IsDeleted(fieldParams.includeDeletedObjects, value)
            ? false
            : GetProtectedFromDeletion(value);
    }


    private bool GetProtectedFromDeletion(SearchResult value)
    {
        var protectedFromDeletion = false;
        // Reading ObjectSecurity needs a bound entry for each object. The using block disposes it
        // after the scan, and a null descriptor leaves the result false.
        using (var entry = value.GetDirectoryEntry())
        {
            var objectSecurity = entry.ObjectSecurity;
            if (objectSecurity != null)
            {
                // Both explicit and inherited rules are included. Only Deny rules whose rights
                // equal one of the two values exactly are counted, so a deny rule with any extra
                // bit set does not match. The first match ends the loop.
                foreach (ActiveDirectoryAccessRule ace in objectSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (ace.AccessControlType == AccessControlType.Deny)
                    {
                        if ((int)ace.ActiveDirectoryRights == 65600)
                        {
                            protectedFromDeletion = true;
                            break;
                        }
                        if ((int)ace.ActiveDirectoryRights == 65602)
                        {
                            protectedFromDeletion = true;
                            break;
                        }
                    }
                }
            }
        }

        return protectedFromDeletion;
    }
}
