/*
 * Lists the reports kept in GeneratedReports and lets the user reopen or delete the ones selected
 * in the grid. Reopening rebuilds the column fields and records from the saved values and raises
 * OnReportGenerated with arguments built by ReportCategoryViewModel. Deleting asks for
 * confirmation, removes the rows through the shared context, clears the selection and raises a
 * change for GeneratedReports so the list is queried again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using ADFastReporter.Database;
using ADFastReporter.Dialog;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.ViewModels
{
    /// <summary>
    /// The saved reports (GeneratedReports): opens one again in a report view or deletes them.
    /// </summary>
    public partial class HistoryViewModel : ViewModelBaseWithId
    {
        private readonly SQLiteDbContext _db;
        private readonly IDialogFacade _dialog;
        private readonly ILogger<HistoryViewModel> _log;

        public override int ViewModelId => _viewModelId;
        private int _viewModelId = 3;

        /// <summary>
        /// Raised only by LoadReportHistory; subscribers receive a ready-made report to show.
        /// </summary>
        public event EventHandler<ReportGeneratedEventArgs> OnReportGenerated;

        /// <summary>
        /// The rows selected in the grid; each item is a Report.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<object> selectedReportHistoryList = new();

        public HistoryViewModel(ILogger<HistoryViewModel> logger, SQLiteDbContext dBContext, IDialogFacade dialog)
        {
            _log = logger;
            _db = dBContext;
            _dialog = dialog;
        }

        /// <summary>
        /// Queried on every read, newest first, so raising PropertyChanged for it shows fresh rows.
        /// </summary>
        public List<Report> GeneratedReports => _db.GeneratedReports
            .Include(x => x.ReportForm)
            .OrderByDescending(x => x.Created)
            .ToList();

        /// <summary>
        /// Serves as CanExecute for both commands, so neither runs with an empty selection.
        /// </summary>
        private bool HasSelectedReports() => SelectedReportHistoryList != null && SelectedReportHistoryList.Count > 0;

        /// <summary>
        /// Opens the last selected report with the values saved with it.
        /// </summary>
        [RelayCommand(CanExecute = nameof(HasSelectedReports))]
        private void LoadReportHistory()
        {
            // The last item of the selection is used, so with several rows selected only one
            // report opens.
            var report = (Report)SelectedReportHistoryList.Last();
            // Null Values are treated as an empty list, which leads to the form's fields below.
            List<Dictionary<int, object>> values = report.Values ?? new List<Dictionary<int, object>>();

            // The columns are the field ids saved with the values; without values, the form's fields.
            List<int> fieldIds = values.SelectMany(x => x.Keys).Distinct().ToList();
            if (fieldIds.Count == 0 && !string.IsNullOrEmpty(report.ReportForm.DisplayAttributes))
            {
                // Entries that are not integers are dropped; for example "12,,x,7" gives [12, 7].
                fieldIds = report.ReportForm.DisplayAttributes.Split(',').Where(x => int.TryParse(x, out _)).Select(int.Parse).ToList();
            }
            List<BaseReportField> typeFields = _db.Fields.AsNoTracking().Where(x => fieldIds.Contains(x.Id)).ToList();
            // Restores the order of fieldIds and drops ids that no longer exist in Fields, without
            // throwing.
            List<BaseReportField> fields = fieldIds.Select(id => typeFields.FirstOrDefault(x => x.Id == id)).Where(x => x != null).ToList();

            string errors = report.Errors;
            // Example: a report that found 40 records but saved none gets the note "The 40 records
            // of this report were not saved." appended after any existing errors.
            if (values.Count == 0 && report.RecordCount > 0)
            {
                errors = (string.IsNullOrEmpty(errors) ? "" : errors + "\n") + "The " + report.RecordCount + " records of this report were not saved.";
            }
            _log.LogDebug("Load report history " + report.Id);
            OnReportGenerated?.Invoke(this, ReportCategoryViewModel.CreateReportGeneratedEventArgs(
                report.ReportForm.Name + " - " + report.Created.ToString(), report.ReportForm.ReportType, fields,
                values.Select(x => new ReportRecord { FieldItems = x }).ToList(), report.FilterDesc, report.Id, errors));
        }

        [RelayCommand(CanExecute = nameof(HasSelectedReports))]
        private void DeleteReportHistory()
        {
            // Copied first because the selection collection is cleared after the delete.
            List<Report> reports = SelectedReportHistoryList.Cast<Report>().ToList();
            var result = _dialog.ShowYesNoQuestionDialog(null, "Delete report history",
                $"Do you really want to delete {reports.Count} report history record(s)?");
            // Any answer other than Yes leaves the reports untouched.
            if (result.DialogResult == Dialog.DialogResult.Yes)
            {
                // RemoveRange marks the reports as deleted; SaveChanges then issues the deletes.
                _db.GeneratedReports.RemoveRange(reports);
                _db.SaveChanges();
                SelectedReportHistoryList.Clear();
                // Makes the grid read GeneratedReports again, which runs a fresh query without the
                // deleted rows.
                OnPropertyChanged(nameof(GeneratedReports));
            }
        }
    }
}
