using System;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields {
    public static class MultiDnReportField {
        public static object GetValue(BaseReportField field, SearchResult value) {
            string result = "";

            // Values are concatenated with no separator between them.
            foreach (var entry in value.Properties[field.Name]) {
                result += Convert.ToString(entry);
            }

            return result;
        }
    }
}
