/*
 * Returns an object's manager DN, the manager's description, or the manager's account type. The DN
 * comes from manager or, failing that, from managedBy. Description and type are read together in
 * one bind to the manager's entry on the configured domain controller, then stored in two places.
 * On the record, they serve the sibling field of the same record. In fieldParams.managerCache,
 * keyed by DN, they let other records with the same manager skip the bind.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System;
using System.DirectoryServices;
using System.Linq;

namespace ADFastReporter.FieldProcessor
{
    public class ManagerFieldProcessor : IFieldProcessor
    {
        public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
        {
            switch (field.DataType)
            {
                case FieldDataTypes.MANAGER_DESC:
                    // A non-null value on the record means the sibling field has already bound to
                    // this manager.
                    if (record.ManagerDesc == null)
                        return GetManagerDesc(value, record, fieldParams);
                    else
                        return record.ManagerDesc;
                case FieldDataTypes.MANAGER_ACC_TYPE:
                    if (record.ManagerAccType == null)
                        return GetManagerAccType(value, record, fieldParams);
                    else
                        return record.ManagerAccType;
                case FieldDataTypes.MANAGER:       
                    // An object with neither attribute passes an empty string to ProcessDN.
                    return ADHelper.ProcessDN(GetManager(value), fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat);
                default:
                    throw new ArgumentException("Unknown data type for ManagerReportField field. DataType = " + field.DataType.ToString());
            }
        }
        private string GetManager(SearchResult value)
        {
            // manager wins when both attributes exist.
            if (value.Properties.Contains("manager"))
                return Convert.ToString(value.Properties["manager"][0]);
            else if (value.Properties.Contains("managedBy"))
                return Convert.ToString(value.Properties["managedBy"][0]);
            else return "";
        }
        private DirectoryEntry GetManagerEntry(string DN, FieldParams fieldParams)
        {
            // Slashes in the DN are escaped so they do not end the server part of the ADsPath.
            // Null credentials bind as the current user.
            return
           new DirectoryEntry($"LDAP://{fieldParams.domainControllerName}/{DN.Replace("/", "\\/")}",
               fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.ServerBind | AuthenticationTypes.Secure);
        }
        private string GetManagerDesc(SearchResult value, ReportRecord record, FieldParams fieldParams)
        {
            var DN = GetManager(value);
            if (!string.IsNullOrEmpty(DN))
            {
                // On a cache hit the value comes from the shared cache, and the record's fields
                // stay null.
                if (!fieldParams.managerCache.ContainsKey(DN))
                {
                    using (DirectoryEntry objRootDSE = GetManagerEntry(DN, fieldParams))
                    {
                        string desc = string.Empty;
                        if (objRootDSE.Properties.Contains("description"))
                            desc = Convert.ToString(objRootDSE.Properties["description"].Value);
                        record.ManagerDesc = desc;
                        // The account type is the schema class name with its first letter
                        // capitalised; for example, user becomes User.
                        char c = char.ToUpper(objRootDSE.SchemaClassName[0]);
                        string accType = c + objRootDSE.SchemaClassName.Substring(1);
                        record.ManagerAccType = accType;
                        // The ContainsKey test above ensures Add never meets this DN twice.
                        fieldParams.managerCache.Add(DN, new ManagerData(accType, desc));
                        return desc;
                    }
                }
                else
                {
                    return fieldParams.managerCache[DN].Description;
                }
            }
            // With no manager DN, the description is empty and no bind takes place.
            return string.Empty;
        }
        private object GetManagerAccType(SearchResult value, ReportRecord record, FieldParams fieldParams)
        {
            var DN = GetManager(value);
            if (!string.IsNullOrEmpty(DN))
            {
                if (!fieldParams.managerCache.ContainsKey(DN))
                {
                    using (DirectoryEntry objRootDSE = GetManagerEntry(DN, fieldParams))
                    {
                        char c = char.ToUpper(objRootDSE.SchemaClassName[0]);
                        string accType = c + objRootDSE.SchemaClassName.Substring(1);
                        string desc = string.Empty;
                        if (objRootDSE.Properties.Contains("description"))
                            desc = Convert.ToString(objRootDSE.Properties["description"].Value);
                        record.ManagerDesc = desc;
                        record.ManagerAccType = accType;
                        fieldParams.managerCache.Add(DN, new ManagerData(accType, desc));
                        return accType;
                    }
                }
                else
                {                    
                    return fieldParams.managerCache[DN].AccountType;
                }
            }
            return string.Empty;
        }
    }
}
