/*
 * Adds the report field built by the new-field dialog to the result.
 */
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.Dialog
{
    public class NewFieldDialogResultData : DialogResultBase
    {
        public BaseReportField NewReportField { get; set; }
    }
}
