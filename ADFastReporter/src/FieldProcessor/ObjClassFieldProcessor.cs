/*
 * Joins every value of the field's attribute into one string separated by ", ", in the order the
 * search result holds them; for example, values top, person and user give "top, person, user".
 */
using System.Collections.Generic;
using System.DirectoryServices;
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;

namespace ADFastReporter.FieldProcessor;
public class ObjClassFieldProcessor : IFieldProcessor
{
    public object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        List<string> objClasses = new List<string>();
        foreach (var val in value.Properties[field.Name])
        {
            objClasses.Add(System.Convert.ToString(val));
        }
        return string.Join(", ", objClasses);
    }
}
