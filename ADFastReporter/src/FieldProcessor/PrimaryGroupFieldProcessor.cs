/*
 * Derives primary-group facts from a primary group ID attribute. The result is either the resolved
 * group's DN, formatted through ADHelper.ProcessDN with the connection, domain controller and
 * dnFormat from FieldParams, or one of three yes/no tests against fixed ID values. Resolution
 * combines the ID with the object's own SID and shares the primaryGroupCache held in FieldParams.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class PrimaryGroupFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value,
        FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        switch (field.DataType)
        {
            case FieldDataTypes.PRGROUP_TYPE:
                // A missing attribute gives an empty string. A present one also requires
                // objectsid, which is cast directly to byte[].
                return value.Properties.Contains(field.Name)
                    ? ADHelper.ProcessDN(ADHelper.GetPrimaryGroup(System.Convert.ToInt32(value.Properties[field.Name][0]), (byte[])value.Properties["objectsid"][0], directoryEntry, fieldParams.primaryGroupCache),
                        fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat)
                    : string.Empty;

            case FieldDataTypes.IS_DC:
                {
                    // This case and the two below read the first value without a Contains check,
                    // so they expect the attribute to be present; IS_DC accepts either of two IDs.
                    var group_id = System.Convert.ToInt32(value.Properties[field.Name][0]);
                    return group_id == 516 || group_id == 521;
                }

            case FieldDataTypes.IS_DOMAIN_USER:
                return System.Convert.ToInt32(value.Properties[field.Name][0]) == 513;

            case FieldDataTypes.IS_DOMAIN_GUEST:
                return System.Convert.ToInt32(value.Properties[field.Name][0]) == 514;

            default:
                throw new ArgumentException("Unknown data type for PrimaryGroupReportField field. DataType = " +
                                            field.DataType.ToString());
        }
    }
}
