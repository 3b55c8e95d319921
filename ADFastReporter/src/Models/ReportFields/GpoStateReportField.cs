/*
 * Passes the first value, converted to int, to FieldUtils.GetGPOState and returns whatever label
 * it maps that number to.
 */
using ADFastReporter.Core;
using System.DirectoryServices;

namespace ADFastReporter.Models.ReportFields
{
    public static class GpoStateReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value)
        {
            return FieldUtils.GetGPOState(Convert.ToInt32(value.Properties[field.Name][0]));
        }
    }
}
