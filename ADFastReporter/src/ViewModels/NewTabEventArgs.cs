/*
 * Event data describing a tab to open: an id, a report type, a name and two bool flags that
 * default to false and can both be set.
 */
using ADFastReporter.Models.ReportFields;
namespace ADFastReporter.ViewModels;

public class NewTabEventArgs : EventArgs
{
    public int ReportCategoryViewModelId { get; set; }
    public ReportTypes ReportType { get; set; }
    public bool ReportResultsView { get; set; }
    public string TabName { get; set; }
    public bool NewReportForm { get; set; }
}
