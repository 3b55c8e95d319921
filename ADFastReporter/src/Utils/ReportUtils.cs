using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.Utils
{
    public static class ReportUtils
    {
        /// <summary>
        /// Pack URI of the image for a report type, named after the enum member like
        /// ReportForm.IconFileString.
        /// </summary>
        public static string GetReportFormIcon(ReportTypes reportType)
        {
            return "/ADFastReporter;component/Views/Images/" + reportType.ToString() + ".png";
        }
    }
}
