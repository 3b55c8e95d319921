/*
 * Joins all values of the attribute named by field.Name with a comma and space, so three values
 * come out as one line such as "top, person, user".
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class ObjClassReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            List<string> allValues = new List<string>();
            foreach (object entry in value.Properties[field.Name]) {
                allValues.Add(Convert.ToString(entry));
            }
            return string.Join(", ", allValues);
        }
    }
}
