/*
 * Derives a parent location from an object's distinguished name for one of four field types:
 * parent OU, full parent container, parent name or reversed OU path. Each case reads the first
 * distinguishedname value, hands it to the matching ADHelper function and returns that function's
 * result unchanged. When the result is non-empty, the raw DN is also stored in the record's
 * ExtraFieldItems under a key specific to the case, which keeps the original DN alongside the
 * derived value. Objects without a distinguishedname get an empty string and no extra item.
 */
using System;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.FieldProcessor;
public class ParentFieldProcessor : IFieldProcessor
{

    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        switch (field.DataType)
        {
            case FieldDataTypes.PARENT_OU:
                if (value.Properties.Contains("distinguishedname"))
                {
                    var res = ADHelper.GetParentOU(System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    // An empty or null result stores nothing, so the extra item exists only where
                    // a parent value was actually derived.
                    if (!string.IsNullOrEmpty(res))
                        record.ExtraFieldItems.Add("distinguishedname_ou", System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    return res;

                }
                else
                {
                    return "";
                }

            case FieldDataTypes.PARENT_CONTAINER:
                if (value.Properties.Contains("distinguishedname"))
                {
                    var res = ADHelper.GetFullParentContainer(System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    if (!string.IsNullOrEmpty(res))
                        record.ExtraFieldItems.Add("distinguishedname_container", System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    return res;

                }
                else
                {
                    return "";
                }

            case FieldDataTypes.PARENT_NAME:
                if (value.Properties.Contains("distinguishedname"))
                {
                    var res = ADHelper.GetParentName(System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    if (!string.IsNullOrEmpty(res))
                        record.ExtraFieldItems.Add("distinguishedname_parent", System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    return res;
                }
                else
                {
                    return "";
                }

            case FieldDataTypes.PARENT_CONTAINER_REVERSE:
                if (value.Properties.Contains("distinguishedname"))
                {
                    var res = ADHelper.GetReverseOU(System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    // Each case uses its own key suffix, so a report with several parent fields
                    // keeps one DN entry per field type rather than a single shared entry.
                    if (!string.IsNullOrEmpty(res))
                        record.ExtraFieldItems.Add("distinguishedname_container_reverse", System.Convert.ToString(value.Properties["distinguishedname"][0]));
                    return res;

                }
                else
                {
                    return "";
                }

            // Any other data type ends the call with ArgumentException instead of yielding an
            // empty value.
            default:
                throw new ArgumentException("Unknown data type for GPOReportField field. DataType = " +
                                            field.DataType.ToString());
        }
    }
}
