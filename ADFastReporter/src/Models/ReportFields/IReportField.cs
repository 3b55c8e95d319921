/*
 * Declares the metadata every report field exposes: identifier, names, data and report types,
 * description, category, and several boolean flags, all settable except ExtraNames.
 */
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public interface IReportField
    {
        int Id { get; set; }
        string DisplayName { get; set; }
        string Name { get; set; }
        FieldDataTypes DataType { get; set; }   
        ReportTypes ReportType { get; set; }
        string Description { get; set; }
        bool OneDC { get; set; }
        bool UseGC { get; set; }
        bool NoFilter { get; set; }
        FieldCategories FieldCategory { get; set; }
        bool ProOnly { get; set; }
        /// <summary>
        /// Has only a getter here, so callers using this interface cannot assign a new array.
        /// </summary>
        string[] ExtraNames { get; }
    }
}
