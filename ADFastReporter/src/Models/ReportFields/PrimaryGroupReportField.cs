/*
 * Answers primary-group questions from the primary group id held in the attribute named by
 * field.Name. It returns either the group's formatted DN or whether the id matches fixed values.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class PrimaryGroupReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            switch (field.DataType) {
                case FieldDataTypes.PRGROUP_TYPE:
                    if (value.Properties.Contains(field.Name)) {
                        // The group DN is resolved from the id and the object's objectsid bytes by
                        // ADHelper.GetPrimaryGroup using the shared primaryGroupCache, then
                        // formatted by ProcessDN. objectsid must be present.
                        return ADFastReporter.Core.ADHelper.ProcessDN(ADFastReporter.Core.ADHelper.GetPrimaryGroup(Convert.ToInt32(value.Properties[field.Name][0]), (byte[])value.Properties["objectsid"][0], fieldParams.directoryEntry, fieldParams.primaryGroupCache), fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat);
                    } else {
                        return string.Empty;
                    }
                case FieldDataTypes.IS_DC:
                    // A missing attribute counts as 0, so the result is false; only ids 516 and
                    // 521 give true.
                    int isDC = value.Properties.Contains(field.Name) ? Convert.ToInt32(value.Properties[field.Name][0]) : 0;
                    return isDC == 516 || isDC == 521;
                case FieldDataTypes.IS_DOMAIN_USER:
                    // Each check is an exact id match and is false when the attribute is missing:
                    // 513 here, 514 below.
                    return value.Properties.Contains(field.Name) && Convert.ToInt32(value.Properties[field.Name][0]) == 513;
                case FieldDataTypes.IS_DOMAIN_GUEST:
                    return value.Properties.Contains(field.Name) && Convert.ToInt32(value.Properties[field.Name][0]) == 514;
                default:
                    throw new ArgumentException("Unknown data type for PrimaryGroupReportField field. DataType = " + field.DataType.ToString());
            }
        }
    }
}
