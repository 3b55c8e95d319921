/*
 * Derives a parent location from an object's distinguishedname: the parent OU, the full parent
 * container, the parent's name, or the container in reverse order. Each value is computed by the
 * matching ADHelper method. When the result is non-empty, the object's own DN is stored in
 * record.ExtraFieldItems under a key specific to the data type, keeping the full DN behind the
 * shortened value on the record. Objects without distinguishedname give an empty string and store
 * nothing.
 */
using ADFastReporter.Core;
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class ParentReportField {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams) {
            switch (field.DataType) {
                case FieldDataTypes.PARENT_OU:
                    // Every case uses only the first distinguishedname value.
                    if (value.Properties.Contains("distinguishedname")) {
                        string parentou = ADFastReporter.Core.ADHelper.GetParentOU(Convert.ToString(value.Properties["distinguishedname"][0]));
                        if (!string.IsNullOrEmpty(parentou)) {
                            // The stored value is the object's own DN, not the computed parent,
                            // and it is stored only when a parent was found.
                            fieldParams.record.ExtraFieldItems.Add("distinguishedname_ou", Convert.ToString(value.Properties["distinguishedname"][0]));
                        }
                        return parentou;
                    } else {
                        return "";
                    }
                case FieldDataTypes.PARENT_CONTAINER:
                    if (value.Properties.Contains("distinguishedname")) {
                        string parentcontainer = ADFastReporter.Core.ADHelper.GetFullParentContainer(Convert.ToString(value.Properties["distinguishedname"][0]));
                        if (!string.IsNullOrEmpty(parentcontainer)) {
                            fieldParams.record.ExtraFieldItems.Add("distinguishedname_container", Convert.ToString(value.Properties["distinguishedname"][0]));
                        }
                        return parentcontainer;
                    } else {
                        return "";
                    }
                case FieldDataTypes.PARENT_NAME:
                    if (value.Properties.Contains("distinguishedname")) {
                        string parentname = ADFastReporter.Core.ADHelper.GetParentName(Convert.ToString(value.Properties["distinguishedname"][0]));
                        if (!string.IsNullOrEmpty(parentname)) {
                            fieldParams.record.ExtraFieldItems.Add("distinguishedname_parent", Convert.ToString(value.Properties["distinguishedname"][0]));
                        }
                        return parentname;
                    } else {
                        return "";
                    }
                case FieldDataTypes.PARENT_CONTAINER_REVERSE:
                    if (value.Properties.Contains("distinguishedname")) {
                        // The reverse form comes from ADHelper.GetReverseOU, and its DN is kept
                        // under "distinguishedname_container_reverse".
                        string reverseContainer = ADFastReporter.Core.ADHelper.GetReverseOU(Convert.ToString(value.Properties["distinguishedname"][0]));
                        if (!string.IsNullOrEmpty(reverseContainer)) {
                            fieldParams.record.ExtraFieldItems.Add("distinguishedname_container_reverse", Convert.ToString(value.Properties["distinguishedname"][0]));
                        }
                        return reverseContainer;
                    } else {
                        return "";
                    }
                default:
                    // Any data type not handled above throws an ArgumentException.
                    throw new ArgumentException("Unknown data type for GPOReportField field. DataType = " + field.DataType.ToString());
            }
        }
    }
}
