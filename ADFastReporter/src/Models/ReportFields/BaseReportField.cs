/*
 * Describes one report field and the defaults it starts with. A field is shown as its display name
 * with its attribute name in brackets, and that same text is its search name. Its extra names are
 * worked out from the data type and name on first read, then kept.
 */
using ADFastReporter.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace ADFastReporter.Models.ReportFields
{
    public class BaseReportField : IReportField
    {
        /// <summary>
        /// New fields start in the custom category and are marked ProOnly and OneDC, with GC off
        /// and filtering allowed.
        /// </summary>
        public BaseReportField()
        {
            DisplayName = "";
            Description = "";
            OneDC = true;
            UseGC = false;
            NoFilter = false;
            FieldCategory = FieldCategories.CUSTOM_CATEGORY;
            ProOnly = true;
        }

        public int Id { get; set; }
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public FieldDataTypes DataType { get; set; }
        public ReportTypes ReportType { get; set; }
        public string Description { get; set; }
        public bool OneDC { get; set; }
        public bool UseGC { get; set; }
        public bool NoFilter { get; set; }
        public FieldCategories FieldCategory { get; set; }
        public bool ProOnly { get; set; }

        private string[] extraNames;

        [NotMapped]
        public string[] ExtraNames
        {
            get {
                if (extraNames == null)
                {
                    // This is computed only once. Later changes to DataType or Name don't refresh
                    // it, so set both before the first read.
                    extraNames = FieldUtils.GetFieldExtraNames(DataType, Name);
                }
                return extraNames;
            }
        }
        public string SearchName { get { return ToString(); } }

        public override string ToString()
        {
            // For example, "Manager" with Name "manager" gives "Manager [manager]". An empty or
            // null Name gives just "Manager".
            return DisplayName + (!string.IsNullOrEmpty(Name) ? $" [{Name}]" : "");
        }
    }
}
