/*
 * Joins every value of the attribute named by field.Name, each converted with Convert.ToString, so
 * values A and B give "A; B".
 */
using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MultiDnReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            string result = "";

            // Values are concatenated with a separator between them.
            foreach (var entry in value.Properties[field.Name]) {
                if (result.Length > 0) result += "; ";
                result += Convert.ToString(entry);
            }

            return result;
        }
    }
}
