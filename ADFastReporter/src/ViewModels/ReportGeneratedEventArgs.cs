/*
 * Event data for a generated report: the dynamic result items next to the source records and
 * fields they came from, a name, filter text, an id and error state.
 */
using ADFastReporter.Core;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

namespace ADFastReporter.ViewModels;

public class ReportGeneratedEventArgs : EventArgs
{
    /// <summary>
    /// The three lists start null and nothing here creates them, so readers must allow for a
    /// missing list.
    /// </summary>
    public System.Collections.Generic.List<DynamicReportItem> Results { get; set; }
    public ReportTypes ReportType { get; set; }
    public string ReportName { get; set; }
    public System.Collections.Generic.List<ReportRecord> SourceResults { get; set; }
    public System.Collections.Generic.List<BaseReportField> SourceFields { get; set; }
    public string FilterDesc { get; set; }
    public int GeneratedReportId { get; set; }
    /// <summary>
    /// HaveErrors and ErrorMessages are set independently; nothing here keeps them consistent.
    /// </summary>
    public bool HaveErrors { get; set; }
    public string ErrorMessages { get; set; }
}
