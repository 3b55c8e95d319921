/*
 * Returns true when the named attribute returned at least one value, without reading the photo
 * data itself.
 */
using System.DirectoryServices;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public static class HasPhotoReportField
    {
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            return value.Properties[field.Name].Count > 0;
        }
    }
}
