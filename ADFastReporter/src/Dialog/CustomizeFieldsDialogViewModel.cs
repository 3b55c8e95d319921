/*
 * Lets the user choose which report fields are displayed and in what order. Setup loads the fields
 * for a report type into ReportFields. It then moves the ones named in a comma-separated id string
 * into DisplayReportFields, so each field sits in only one of the two lists. The add, remove and
 * move commands shift the selected field between or within these lists. SaveData writes the
 * display list back as an id string in NewDisplayFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ADFastReporter.Database;
using CommunityToolkit.Mvvm.ComponentModel;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Models;
using Microsoft.EntityFrameworkCore;

namespace ADFastReporter.Dialog
{
    public partial class CustomizeFieldsDialogViewModel : DialogViewModelBase
    {
        readonly SQLiteDbContext _db;

        public CustomizeFieldsDialogViewModel(ILogger<DialogViewModelBase> logger, SQLiteDbContext db)
            : base(logger)
        {
            _db = db;
        }

        public void Setup(ReportTypes reportType, string displayFields)
        {
            // A field qualifies when its ReportType has every bit of reportType set; the
            // DisplayName sort applies only here, not to fields returned later.
            ReportFields = new ObservableCollection<BaseReportField>(
                    _db.Fields
                    .AsNoTracking()
                    .Where(x => x.ReportType.HasFlag((ReportTypes)reportType))
                    .OrderBy(x => x.DisplayName)
                    .ToList());

            LoadReportSelectedFields(displayFields);
        }

        private void LoadReportSelectedFields(string displayAttributes)
        {
            // Calling Setup again empties the previous selection before reloading it.
            if (DisplayReportFields != null)
                DisplayReportFields.Clear();
            else
                DisplayReportFields = new ObservableCollection<BaseReportField>();

            // Ids are parsed in list order, so the displayed list keeps the saved order; empty
            // entries (a new form has none) are skipped, a non-numeric entry makes Convert.ToInt32 throw.
            var displayAttributesIds = (displayAttributes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);

            foreach (var fieldId in displayAttributesIds)
            {
                // Only fields still in ReportFields can match, so unknown ids and repeats are
                // skipped: "3,7,3" shows 3 then 7, and the second 3 finds nothing because 3 was
                // already removed.
                var field = ReportFields.Where(x => x.Id == Convert.ToInt32(fieldId)).FirstOrDefault();
                if (field != null)
                {
                    DisplayReportFields.Add(field);
                    ReportFields.Remove(field);
                }
            }
        }

        [RelayCommand(CanExecute = nameof(HasSelectedDisplayReportField))]
        private void RemoveDisplayField()
        {
            // The field goes back to the end of ReportFields, outside its alphabetical order; the
            // CanExecute guard keeps the selection non-null.
            ReportFields.Add(SelectedDisplayReportField);
            DisplayReportFields.Remove(SelectedDisplayReportField);
        }

        [RelayCommand(CanExecute = nameof(HasSelectedReportField))]
        private void AddDisplayField()
        {
            DisplayReportFields.Add(SelectedReportField);
            ReportFields.Remove(SelectedReportField);
        }

        [RelayCommand(CanExecute = nameof(HasSelectedDisplayReportField))]
        private void MoveUpField()
        {
            var index = DisplayReportFields.IndexOf(SelectedDisplayReportField);
            // The first field cannot move up; with three fields, index 2 moves to 1.
            if (index <= 0)
                return;
            DisplayReportFields.Move(index, index - 1);
        }

        [RelayCommand(CanExecute = nameof(HasSelectedDisplayReportField))]
        private void MoveDownField()
        {
            var index = DisplayReportFields.IndexOf(SelectedDisplayReportField);
            // The last field, at index Count - 1, stays where it is.
            if (index >= DisplayReportFields.Count - 1)
                return;
            DisplayReportFields.Move(index, index + 1);
        }

        private bool HasSelectedReportField() => SelectedReportField != null;

        private bool HasSelectedDisplayReportField() => SelectedDisplayReportField != null;

        public override bool SaveData(object window)
        {
            // An empty selection returns false and leaves NewDisplayFields unchanged.
            if (DisplayReportFields.Count > 0)
            {
                // Ids are joined in display order, so fields 5 then 2 give "5,2", the format
                // LoadReportSelectedFields parses.
                NewDisplayFields = string.Join(",", DisplayReportFields.Select(f => f.Id));

                return true;
            }
            else
                return false;
        }

        #region Visual interface

        [ObservableProperty]
        ObservableCollection<BaseReportField> reportFields;

        [ObservableProperty]
        ObservableCollection<BaseReportField> displayReportFields;

        /// <summary>
        /// A new selection refreshes the Add label and re-evaluates whether AddDisplayFieldCommand
        /// can run.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(AddDisplayFieldLabel))]
        [NotifyCanExecuteChangedFor(nameof(AddDisplayFieldCommand))]
        BaseReportField selectedReportField;

        partial void OnSelectedReportFieldChanged(BaseReportField value)
        {
            if (value != null)
            {
                ReportFieldShowInfo = value;
                // The backing field is written directly; the change notice for
                // AddDisplayFieldLabel comes from NotifyPropertyChangedFor after this method runs.
                addDisplayFieldLabel = $"Add ({value.DisplayName})";
            }
            else
            {
                addDisplayFieldLabel = "Add";
            }
        }

        /// <summary>
        /// Works like selectedReportField, but for the display list, whose selection also enables
        /// the move commands.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(RemoveDisplayFieldLabel))]
        [NotifyCanExecuteChangedFor(nameof(RemoveDisplayFieldCommand))]
        [NotifyCanExecuteChangedFor(nameof(MoveDownFieldCommand))]
        [NotifyCanExecuteChangedFor(nameof(MoveUpFieldCommand))]
        BaseReportField selectedDisplayReportField;

        partial void OnSelectedDisplayReportFieldChanged(BaseReportField value)
        {
            if (value != null)
            {
                ReportFieldShowInfo = value;
                removeDisplayFieldLabel = $"Remove ({value.DisplayName})";
            }
            else
            {
                removeDisplayFieldLabel = "Remove";
            }
        }

        /// <summary>
        /// Keeps the last field selected in either list; clearing a selection does not reset it.
        /// </summary>
        [ObservableProperty]
        BaseReportField reportFieldShowInfo;

        [ObservableProperty]
        string addDisplayFieldLabel = "Add";

        [ObservableProperty]
        string removeDisplayFieldLabel = "Remove";

        [ObservableProperty]
        string newDisplayFields;

        #endregion
    }
}
