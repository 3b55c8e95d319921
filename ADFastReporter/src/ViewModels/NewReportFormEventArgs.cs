/*
 * Event data with two ids, a name, a report type and two bool flags. Nothing here checks the flags
 * against each other, so EditMode and DuplicateReportForm can both be true.
 */
using ADFastReporter.Models.ReportFields;
namespace ADFastReporter.ViewModels;

public class NewReportFormEventArgs : EventArgs
{
    public int ActionViewModelId { get; set; }
    public int Id { get; set; }
    public string Name { get; set; }
    public ReportTypes ReportType { get; set; }
    public bool EditMode { get; set; }
    public bool DuplicateReportForm { get; set; }
}
