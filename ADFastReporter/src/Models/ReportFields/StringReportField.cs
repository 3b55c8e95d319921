/*
 * Joins all values of the attribute named by field.Name with a semicolon and line break.
 */
using System;
using System.DirectoryServices;
using System.Linq;

namespace ADFastReporter.Models.ReportFields {
    public static class StringReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            string result = "";

            foreach (object entry in value.Properties[field.Name]) {
                result += (result.Length > 0 ? ";" + Environment.NewLine : "") + Convert.ToString(entry);
            }

            if (!string.IsNullOrEmpty(result)) {
                // Everything from the first line feed followed by DEL is cut, which drops the
                // suffix Active Directory adds to the names of deleted objects. Because the
                // separator ends in a line feed, a later value starting with DEL is cut too.
                if (result.Contains("\nDEL")) {
                    result = result.Remove(result.IndexOf("\nDEL"));
                }
            }

            return result;
        }
    }
}
