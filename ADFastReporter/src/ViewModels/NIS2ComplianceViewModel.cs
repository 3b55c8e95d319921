/*
 * Builds a compliance dashboard from the local database: event counts for the last seven days, a
 * list of events awaiting an authority notification, and eight fixed report checks graded by how
 * long ago their report was last generated. LoadComplianceData runs from the constructor and as a
 * command, and fills the items before UpdateOverallComplianceStatus reads them. The two mark
 * commands write to the event through the tracking context and then reload everything.
 * RunComplianceReport looks up a report form by code and hands it to the main view model to open.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace ADFastReporter.ViewModels;

public partial class NIS2ComplianceViewModel: ViewModelBaseWithId
{
    private readonly ILogger<NIS2ComplianceViewModel> _log;
    /// <summary>
    /// Tracking context, used for the event updates and also for the pending list and summary
    /// counts, so those reads see changes saved through it.
    /// </summary>
    private readonly SQLiteDbContext _db;
    /// <summary>
    /// Used only for read-only queries, each run with AsNoTracking.
    /// </summary>
    private readonly ReadonlySQLiteDBContext _readDB;
    
    /// <summary>
    /// The toolkit generates a public notifying property from each of these fields, and the code
    /// assigns through those capitalized names so the view updates.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<NIS2ComplianceItem> complianceItems;
    
    [ObservableProperty]
    private int criticalEvents;
    
    [ObservableProperty]
    private int highEvents;
    
    [ObservableProperty]
    private int pendingNotifications;
    
    [ObservableProperty]
    private ObservableCollection<NIS2Event> pendingNotificationsList = new();
    
    [ObservableProperty]
    private DateTime lastComplianceCheck;
    
    [ObservableProperty]
    private string complianceStatus;
    
    [ObservableProperty]
    private bool hasActionRequired;
    
    [ObservableProperty]
    private bool hasPendingNotifications;
    
    public override int ViewModelId => _viewModelId;
    /// <summary>
    /// Fixed id returned through the ViewModelId override.
    /// </summary>
    private int _viewModelId = 8;

    public NIS2ComplianceViewModel(ILogger<NIS2ComplianceViewModel> logger, SQLiteDbContext db, ReadonlySQLiteDBContext readDB)
    {
        _log = logger;
        _db = db;
        _readDB = readDB;
        // Loads data during construction; LoadComplianceData catches its own exceptions, so a
        // failed load leaves default values rather than failing construction.
        LoadComplianceData();
    }

    [RelayCommand]
    private void LoadComplianceData()
    {
        // Any exception here is only logged, and properties assigned before the failure keep their
        // new values.
        try
        {
            // Load recent NIS2 events (last 7 days)
            var recentEvents = _readDB.NIS2Events
                .AsNoTracking()
                .Where(e => e.Timestamp >= DateTime.Now.AddDays(-7))
                .OrderByDescending(e => e.Timestamp)
                .ToList();
            
            // These two counts use local time and are replaced by UpdateSummaryCards below, which
            // counts again from the tracking context with a UTC cutoff.
            CriticalEvents = recentEvents.Count(e => e.Severity == NIS2Severity.Critical);
            HighEvents = recentEvents.Count(e => e.Severity == NIS2Severity.High);
            // Provisional value, which LoadPendingNotifications overwrites with its stricter
            // filter and no seven-day window.
            PendingNotifications = recentEvents.Count(e => e.RequiresNotification && !e.NotificationSent);
            
            // Load compliance status for NIS2 reports
            ComplianceItems = new ObservableCollection<NIS2ComplianceItem>
            {
                new NIS2ComplianceItem
                {
                    // Each item queries the newest report three times: once directly, once through
                    // GetComplianceStatus, and once more through IsActionRequired. The eight items
                    // therefore run 24 queries per load.
                    Category = "Access Control",
                    Description = "Privileged accounts review",
                    ReportCode = "RF_NIS2_001",
                    LastChecked = GetLastReportDate("RF_NIS2_001"),
                    Status = GetComplianceStatus("RF_NIS2_001"),
                    RequiresAction = IsActionRequired("RF_NIS2_001")
                },
                new NIS2ComplianceItem
                {
                    Category = "User Management",
                    Description = "Inactive accounts review (90+ days)",
                    ReportCode = "RF_NIS2_002",
                    LastChecked = GetLastReportDate("RF_NIS2_002"),
                    Status = GetComplianceStatus("RF_NIS2_002"),
                    RequiresAction = IsActionRequired("RF_NIS2_002")
                },
                new NIS2ComplianceItem
                {
                    Category = "Supply Chain Security",
                    Description = "External contractor accounts audit",
                    ReportCode = "RF_NIS2_003",
                    LastChecked = GetLastReportDate("RF_NIS2_003"),
                    Status = GetComplianceStatus("RF_NIS2_003"),
                    RequiresAction = IsActionRequired("RF_NIS2_003")
                },
                new NIS2ComplianceItem
                {
                    Category = "Identity Governance",
                    Description = "Orphaned accounts cleanup",
                    ReportCode = "RF_NIS2_004",
                    LastChecked = GetLastReportDate("RF_NIS2_004"),
                    Status = GetComplianceStatus("RF_NIS2_004"),
                    RequiresAction = IsActionRequired("RF_NIS2_004")
                },
                new NIS2ComplianceItem
                {
                    Category = "Access Rights",
                    Description = "Excessive permissions review",
                    ReportCode = "RF_NIS2_006",
                    LastChecked = GetLastReportDate("RF_NIS2_006"),
                    Status = GetComplianceStatus("RF_NIS2_006"),
                    RequiresAction = IsActionRequired("RF_NIS2_006")
                },
                new NIS2ComplianceItem
                {
                    Category = "Security Groups",
                    Description = "Privileged security groups audit",
                    ReportCode = "RF_NIS2_005",
                    LastChecked = GetLastReportDate("RF_NIS2_005"),
                    Status = GetComplianceStatus("RF_NIS2_005"),
                    RequiresAction = IsActionRequired("RF_NIS2_005")
                },
                new NIS2ComplianceItem
                {
                    Category = "Service Accounts",
                    Description = "Service accounts audit",
                    ReportCode = "RF_NIS2_007",
                    LastChecked = GetLastReportDate("RF_NIS2_007"),
                    Status = GetComplianceStatus("RF_NIS2_007"),
                    RequiresAction = IsActionRequired("RF_NIS2_007")
                },
                new NIS2ComplianceItem
                {
                    Category = "Password Policy",
                    Description = "Password policy compliance",
                    ReportCode = "RF_NIS2_008",
                    LastChecked = GetLastReportDate("RF_NIS2_008"),
                    Status = GetComplianceStatus("RF_NIS2_008"),
                    RequiresAction = IsActionRequired("RF_NIS2_008")
                }
            };
            
            // Must follow the item list, because it grades the collection just assigned.
            UpdateOverallComplianceStatus();
            LoadPendingNotifications();
            
            // Update summary cards
            UpdateSummaryCards();
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Error loading NIS2 compliance data");
        }
    }

    private void UpdateSummaryCards()
    {
        // The cutoff is UTC, unlike the DateTime.Now cutoff used in LoadComplianceData.
        var last7Days = DateTime.UtcNow.AddDays(-7);

        // Critical and high events in last 7 days
        CriticalEvents = _db.NIS2Events.Where(x => x.Timestamp >= last7Days && x.Severity == NIS2Severity.Critical).Count();
        HighEvents = _db.NIS2Events.Where(x => x.Timestamp >= last7Days && x.Severity == NIS2Severity.High).Count();
    }

    [RelayCommand]
    private void MarkNotificationSent(NIS2Event nis2Event)
    {
        try
        {
            // Looks the event up again by Id in the tracking context, so only the Id of the passed
            // object matters. If no row matches, nothing is saved or logged.
            var eventToUpdate = _db.NIS2Events.FirstOrDefault(x => x.Id == nis2Event.Id);
            if (eventToUpdate != null)
            {
                eventToUpdate.NotificationSent = true;
                eventToUpdate.NotificationSentAt = DateTime.UtcNow;
                // Clearing NotificationPending and setting NotificationSent both exclude the event
                // from the LoadPendingNotifications query.
                eventToUpdate.NotificationPending = false;
                eventToUpdate.ComplianceOfficerNotes = "Notification sent to authorities";
                eventToUpdate.ResolvedBy = Environment.UserName;
                eventToUpdate.ResolvedAt = DateTime.UtcNow;
                _db.SaveChanges();
                
                LoadPendingNotifications();
                // LoadComplianceData calls LoadPendingNotifications again, so the pending list is
                // reloaded twice.
                LoadComplianceData();
                _log.LogInformation($"NIS2 Event {nis2Event.Id} marked as notified");
            }
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Error marking NIS2 event as notified");
        }
    }

    [RelayCommand]
    private void MarkNoNotificationRequired(NIS2Event nis2Event)
    {
        try
        {
            var eventToUpdate = _db.NIS2Events.FirstOrDefault(x => x.Id == nis2Event.Id);
            if (eventToUpdate != null)
            {
                // Unlike MarkNotificationSent, this sets IsResolved and leaves NotificationSentAt
                // unset. Either IsResolved or the cleared pending flag removes the event from the
                // pending list.
                eventToUpdate.NotificationSent = false;
                eventToUpdate.ReviewedAt = DateTime.UtcNow;
                eventToUpdate.NotificationPending = false;
                eventToUpdate.ComplianceOfficerNotes = "Reviewed - does not meet significant incident threshold";
                eventToUpdate.ResolvedBy = Environment.UserName;
                eventToUpdate.ResolvedAt = DateTime.UtcNow;
                eventToUpdate.IsResolved = true;
                _db.SaveChanges();
                
                LoadPendingNotifications();
                LoadComplianceData();
                _log.LogInformation($"NIS2 Event {nis2Event.Id} marked as no notification required");
            }
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Error marking NIS2 event as no notification required");
        }
    }

    private void LoadPendingNotifications()
    {
        try
        {
            // An event must match all four conditions, over the whole table with no date limit.
            // The list is sorted oldest first.
            var pendingEvents = _db.NIS2Events
                .Where(x => x.RequiresNotification && !x.NotificationSent && !x.IsResolved && x.NotificationPending)
                .OrderBy(x => x.Timestamp)
                .ToList();
            
            // Replaces the collection instead of clearing it, so the generated property raises a
            // change notification.
            PendingNotificationsList = new ObservableCollection<NIS2Event>(pendingEvents);
            HasPendingNotifications = pendingEvents.Any();
            PendingNotifications = pendingEvents.Count;
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Error loading pending notifications");
            // On failure the list is emptied but PendingNotifications keeps its previous count.
            PendingNotificationsList = new ObservableCollection<NIS2Event>();
            HasPendingNotifications = false;
        }
    }

    private DateTime? GetLastReportDate(string reportCode)
    {
        // Filters on the report form's code and takes the Created value of the newest match. It
        // returns null when no report has been generated for that code.
        return _readDB.GeneratedReports
            .AsNoTracking()
            .Include(r => r.ReportForm)
            .Where(r => r.ReportForm.Code == reportCode)
            .OrderByDescending(r => r.Created)
            .FirstOrDefault()?.Created;
    }

    private string GetComplianceStatus(string reportCode)
    {
        var lastReport = GetLastReportDate(reportCode);
        if (lastReport == null) return "Never Checked";
        
        // Compares with local now. For example, 25.0 days gives "Due Soon", exactly 30.0 days
        // still gives "Due Soon", and 30.5 days gives "Overdue".
        var daysSinceLastCheck = (DateTime.Now - lastReport.Value).TotalDays;
        // Days above 30 mean overdue, days above 20 mean due soon, and 20 days or fewer, including
        // exactly 20, count as compliant.
        if (daysSinceLastCheck > 30) return "Overdue";
        if (daysSinceLastCheck > 20) return "Due Soon";
        return "Compliant";
    }

    private bool IsActionRequired(string reportCode)
    {
        var status = GetComplianceStatus(reportCode);
        // Compares against the same literal strings returned by GetComplianceStatus, so changing
        // those strings here or there breaks the match.
        return status == "Overdue" || status == "Never Checked";
    }

    private void UpdateOverallComplianceStatus()
    {
        // Reads the Status strings already stored on the items and runs no new queries.
        var overdueCount = ComplianceItems.Count(i => i.Status == "Overdue");
        var neverCheckedCount = ComplianceItems.Count(i => i.Status == "Never Checked");
        
        if (overdueCount > 0 || neverCheckedCount > 0)
        {
            // Overdue and never-checked items are summed. For example, 2 overdue and 1 never
            // checked gives "Action Required (3 items)".
            ComplianceStatus = $"Action Required ({overdueCount + neverCheckedCount} items)";
            HasActionRequired = true;
        }
        else if (ComplianceItems.Any(i => i.Status == "Due Soon"))
        {
            ComplianceStatus = "Review Recommended";
            HasActionRequired = false;
        }
        else
        {
            ComplianceStatus = "Compliant";
            HasActionRequired = false;
        }
    }

    [RelayCommand]
    private void RunComplianceReport(string reportCode)
    {
        // CanContinue is read after OnProVersionOnly returns, and the report is opened only if it
        // is true by then.
        var args = new ProOnlyEventArgs()
        {
            ProOnlyMessage = "NIS2 compliance reports are available in the Pro version."
        };
        OnProVersionOnly(args);
        if (args.CanContinue)
        {
            try
            {
                // Null and empty codes take this branch. In both cases a warning dialog is shown
                // and the method returns.
                if (string.IsNullOrEmpty(reportCode))
                {
                    _log.LogWarning("Empty report code provided");
                    System.Windows.MessageBox.Show("Invalid compliance check. Please refresh the compliance dashboard.", "Report Not Found", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }
                
                // Loads the report form with its root filter group from the tracking context,
                // matching the first form with this code.
                var report = _db.ReportForms.Include(x => x.RootFilterGroup).FirstOrDefault(x => x.Code == reportCode);
                if (report == null)
                {
                    _log.LogWarning("NIS2 compliance report not found by code: " + reportCode);
                    System.Windows.MessageBox.Show($"Report with code '{reportCode}' not found. Please ensure NIS2 reports are properly installed by running the database migration.", "Report Not Found", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }

                // Gets the main view model from the application's service provider, because it is
                // not injected into this class.
                var mainVM = App.ServiceProvider.GetRequiredService<MainViewModel>();
                mainVM.OpenSpecificReport(report.Id, report.ReportType);
                _log.LogInformation($"Successfully opened NIS2 compliance report: {report.Name} (Code: {reportCode}, ID: {report.Id})");
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Error running NIS2 compliance report: " + reportCode);
                // The exception is logged and its message is shown in an error dialog instead of
                // being rethrown.
                System.Windows.MessageBox.Show("Error opening compliance report: " + ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
    }
}
