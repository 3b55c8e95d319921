using System.Collections.Generic;
using System.Linq;

namespace ADFastReporter.Models
{
    /// <summary>
    /// The report forms of one report type shown under one sub group heading.
    /// </summary>
    public class ReportFormSubGroup
    {
        /// <summary>
        /// Stored as ReportForms.SubGroupID. Built-in forms use 1 to 4 and 8 by topic; user-made
        /// forms have none (0); the NIS2 template forms use 5.
        /// </summary>
        public enum SubGroups
        {
            CUSTOM_REPORT_FORMS = 0,
            NIS2_REPORT_FORMS = 5
        }

        /// <summary>
        /// The heading shown above the forms.
        /// </summary>
        public string Name { get; set; }

        public List<ReportForm> ReportForms { get; set; } = new();

        public ReportForm GetFirstReportForm()
        {
            return ReportForms.FirstOrDefault();
        }
    }
}
