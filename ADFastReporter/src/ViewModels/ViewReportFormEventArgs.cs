/*
 * Event data naming a report form by id and type, plus a second id; unset ints are 0.
 */
using ADFastReporter.Models.ReportFields;
namespace ADFastReporter.ViewModels;

public class ViewReportFormEventArgs : EventArgs
{
    public int ReportFormId { get; set; }
    public ReportTypes ReportType { get; set; }
    public int CloseViewModelId { get; set; }
}
