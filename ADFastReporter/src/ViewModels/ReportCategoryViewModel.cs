/*
 * Manages one report-type tab: setting ReportType loads that type's fields and its forms, and
 * groups the forms into sub groups for the tree. Selecting a form turns its stored comma-separated
 * field ids into the shown field list, and every other field of the type becomes available; each
 * list is filtered by its own search text. Add and remove change the shown list and write it back
 * to the form at once through the shared SQLite context. Generate runs the form off the UI thread
 * on the connection selected in MainViewModel and raises OnReportGenerated with grid rows;
 * creating, editing and duplicating forms are handed to the OnAddNewReportForm listener.
 * ReportType must be set before a form is selected, because field ids are looked up only among
 * that type's fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Dialog;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.ViewModels
{
    /// <summary>
    /// The report forms of one report type in their sub groups, the fields the selected form shows,
    /// and the run of that form on the connection chosen in the main window.
    /// </summary>
    public partial class ReportCategoryViewModel : ViewModelBaseWithId
    {
        /// <summary>
        /// All reads and saves here go through this context. Forms are queried without
        /// AsNoTracking, so they are tracked: changing a property of SelectedReportForm and then
        /// calling SaveChanges writes the change to the database.
        /// </summary>
        private readonly SQLiteDbContext _db;
        private readonly IDialogFacade _dialog;
        /// <summary>
        /// Its progress messages are copied into ProgressText by the handler set up in the
        /// constructor.
        /// </summary>
        private readonly Generator _generator;
        private readonly ILogger<ReportCategoryViewModel> _log;

        private ReportTypes reportType;
        /// <summary>
        /// Every field of the report type, in display name order.
        /// </summary>
        private List<BaseReportField> typeFieldList = new();
        /// <summary>
        /// The fields of the type that are not in displayFieldList, in display name order;
        /// RefreshFieldLists rebuilds it after every change to the shown list.
        /// </summary>
        private List<BaseReportField> availableFieldList = new();
        /// <summary>
        /// The fields the selected form shows, in column order.
        /// </summary>
        private List<BaseReportField> displayFieldList = new();

        /// <summary>
        /// Each load assigns a new collection rather than editing this one, so the tree rebinds to
        /// the whole set.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ReportFormSubGroup> reportFormSubGroups;

        /// <summary>
        /// A change of form re-evaluates CanExecute for every command that depends on a form and
        /// raises SelectedItem again for the tree.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(SelectedItem))]
        [NotifyCanExecuteChangedFor(nameof(EditReportFormCommand), nameof(DuplicateReportFormCommand), nameof(DeleteReportFormCommand),
            nameof(RenameReportFormCommand), nameof(SwitchFavoriteCommand), nameof(AddDisplayFieldCommand), nameof(RemoveDisplayFieldCommand))]
        private ReportForm selectedReportForm;

        /// <summary>
        /// With this set the first sub group holds every form of the type.
        /// </summary>
        [ObservableProperty]
        private bool showAllReportForms;

        [ObservableProperty]
        private bool hideFormList;

        [ObservableProperty]
        private GridLength formListWidth = new GridLength(300);

        [ObservableProperty]
        private bool hideClosetBtn;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(AvailableFields))]
        private string fieldSearchText = string.Empty;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(DisplayFields))]
        private string displayFieldSearchText = string.Empty;

        /// <summary>
        /// The field picked in the available list; AddDisplayField needs both this field and a
        /// selected form.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(AddDisplayFieldCommand))]
        private BaseReportField selectedReportField;

        /// <summary>
        /// The field picked in the shown list; RemoveDisplayField needs both this field and a
        /// selected form.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RemoveDisplayFieldCommand))]
        private BaseReportField selectedDisplayReportField;

        /// <summary>
        /// Each progress message replaces the previous text, and the text is cleared once a run
        /// ends.
        /// </summary>
        [ObservableProperty]
        private string progressText;

        public event EventHandler<ReportGeneratedEventArgs> OnReportGenerated;
        public event EventHandler<NewReportFormEventArgs> OnAddNewReportForm;
        /// <summary>
        /// Raised on every form change after both field lists are rebuilt, together with
        /// OnCleanSelectedDisplayField.
        /// </summary>
        public event EventHandler OnCleanSelectedField;
        public event EventHandler OnCleanSelectedDisplayField;

        public ReportCategoryViewModel(ILogger<ReportCategoryViewModel> logger, SQLiteDbContext dBContext, IDialogFacade dialog, Generator generator)
        {
            _log = logger;
            _db = dBContext;
            _dialog = dialog;
            _generator = generator;
            // Each progress event overwrites the text; no history of messages is kept.
            _generator.ProgressChanged += (sender, e) => ProgressText = e.Progress;
        }

        /// <summary>
        /// Setting the type loads its fields and forms at once, so callers can read the sub groups
        /// right after.
        /// </summary>
        public ReportTypes ReportType
        {
            get => reportType;
            set
            {
                // The fields and forms below are reloaded even when the new value equals the old
                // one.
                SetProperty(ref reportType, value);
                // HasFlag matches a field whose ReportType includes this type's flag, so a field
                // that carries several flags is listed under each of those types. The fields are
                // only read here, so they are loaded without tracking.
                typeFieldList = _db.Fields.AsNoTracking().Where(x => x.ReportType.HasFlag(value)).OrderBy(x => x.DisplayName).ToList();
                LoadReportForms();
            }
        }

        /// <summary>
        /// The item picked in the tree: a form selects it, a sub group heading changes nothing.
        /// </summary>
        public object SelectedItem
        {
            get => SelectedReportForm;
            set
            {
                if (value is ReportForm reportForm)
                {
                    SelectedReportForm = reportForm;
                }
            }
        }

        /// <summary>
        /// A new filtered list is built on each read; FieldSearchText notifies this property, which
        /// makes the view read the list again.
        /// </summary>
        public List<BaseReportField> AvailableFields => availableFieldList.Where(x => MatchesSearch(x, FieldSearchText)).ToList();

        /// <summary>
        /// Filtered the same way by DisplayFieldSearchText, and it keeps the column order of
        /// displayFieldList.
        /// </summary>
        public List<BaseReportField> DisplayFields => displayFieldList.Where(x => MatchesSearch(x, DisplayFieldSearchText)).ToList();

        private static bool MatchesSearch(BaseReportField field, string text)
        {
            // SearchName holds the display name and the LDAP name, e.g. "Last Logon [lastLogon]".
            return string.IsNullOrEmpty(text) || field.SearchName.Contains(text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Custom forms come first, also while there are none, so the built-in forms are in the
        /// second sub group then.
        /// </summary>
        private void LoadReportForms()
        {
            // The query sorts by name, and the grouping below keeps that order, so the forms are
            // sorted by name inside every sub group.
            List<ReportForm> forms = _db.ReportForms.Where(x => x.ReportType == reportType).OrderBy(x => x.Name).ToList();
            var subGroups = new ObservableCollection<ReportFormSubGroup>();
            // When this flag is set, a single sub group holds every form of the type and the sub
            // group ids are ignored.
            if (ShowAllReportForms)
            {
                subGroups.Add(new ReportFormSubGroup { Name = "All report forms", ReportForms = forms });
            }
            else
            {
                subGroups.Add(new ReportFormSubGroup
                {
                    Name = GetSubGroupName(ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS),
                    ReportForms = forms.Where(x => x.SubGroupID == ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS).ToList()
                });
                // The other sub groups follow in ascending SubGroupID order. Only the custom group
                // is added when it has no forms; any other sub group without forms of this type is
                // left out.
                foreach (var group in forms.Where(x => x.SubGroupID != ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS).GroupBy(x => x.SubGroupID).OrderBy(x => x.Key))
                {
                    subGroups.Add(new ReportFormSubGroup { Name = GetSubGroupName(group.Key), ReportForms = group.ToList() });
                }
            }
            // The selected form is not changed here, so after a regroup it can still be a form the
            // new tree no longer shows.
            ReportFormSubGroups = subGroups;
        }

        /// <summary>
        /// Only the custom and NIS2 ids have their own names; every other id, the built-in ones
        /// included, gets the default name.
        /// </summary>
        private static string GetSubGroupName(ReportFormSubGroup.SubGroups subGroup)
        {
            switch (subGroup)
            {
                case ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS:
                    return "Custom report forms";
                case ReportFormSubGroup.SubGroups.NIS2_REPORT_FORMS:
                    return "NIS2 report forms";
                default:
                    return "Built-in report forms";
            }
        }

        /// <summary>
        /// Toggling the flag only regroups the forms; the type's fields are not loaded again.
        /// </summary>
        partial void OnShowAllReportFormsChanged(bool value)
        {
            LoadReportForms();
        }

        partial void OnSelectedReportFormChanged(ReportForm value)
        {
            // A new list is created rather than the old one being cleared, so any earlier
            // reference to the old list is not changed.
            displayFieldList = new List<BaseReportField>();
            if (value != null && !string.IsNullOrEmpty(value.DisplayAttributes))
            {
                // Ids not among the fields of the type are skipped.
                foreach (string id in value.DisplayAttributes.Split(','))
                {
                    // An id that does not parse as an integer gives null and is skipped, like an
                    // id that is not among the type's fields.
                    BaseReportField field = int.TryParse(id, out int fieldId) ? typeFieldList.FirstOrDefault(x => x.Id == fieldId) : null;
                    // A repeated id keeps its first position: "7,3,7" gives field 7 and then field
                    // 3.
                    if (field != null && !displayFieldList.Contains(field))
                    {
                        displayFieldList.Add(field);
                    }
                }
            }
            // The available list is built from the new shown list, so a field is never in both
            // lists.
            RefreshFieldLists();
            OnCleanSelectedField?.Invoke(this, EventArgs.Empty);
            OnCleanSelectedDisplayField?.Invoke(this, EventArgs.Empty);
        }

        private void RefreshFieldLists()
        {
            // Except keeps the display name order of typeFieldList and removes the fields that are
            // shown.
            availableFieldList = typeFieldList.Except(displayFieldList).ToList();
            OnPropertyChanged(nameof(AvailableFields));
            OnPropertyChanged(nameof(DisplayFields));
        }

        private bool HasSelectedReportForm() => SelectedReportForm != null;

        /// <summary>
        /// Built-in forms can be duplicated and marked as favourite, but only custom forms can be
        /// edited, renamed or deleted.
        /// </summary>
        private bool IsCustomReportFormSelected() => SelectedReportForm != null && !SelectedReportForm.IsBuiltInReportForm;

        private bool HasSelectedReportField() => SelectedReportForm != null && SelectedReportField != null;

        private bool HasSelectedDisplayReportField() => SelectedReportForm != null && SelectedDisplayReportField != null;

        [RelayCommand(CanExecute = nameof(HasSelectedReportField))]
        private void AddDisplayField()
        {
            // The new field goes to the end, so it becomes the last column.
            displayFieldList.Add(SelectedReportField);
            SaveDisplayFields();
        }

        [RelayCommand(CanExecute = nameof(HasSelectedDisplayReportField))]
        private void RemoveDisplayField()
        {
            displayFieldList.Remove(SelectedDisplayReportField);
            SaveDisplayFields();
        }

        /// <summary>
        /// The form keeps its shown fields as their ids in column order, e.g. "3,7,12".
        /// </summary>
        private void SaveDisplayFields()
        {
            // For shown fields with ids 3, 7 and 12 this gives "3,7,12". An empty list gives an
            // empty string, which loads back as a form with no fields.
            SelectedReportForm.DisplayAttributes = string.Join(",", displayFieldList.Select(x => x.Id));
            // Saves the tracked form before the lists are rebuilt, so the stored field order
            // matches what is displayed.
            _db.SaveChanges();
            RefreshFieldLists();
        }

        /// <summary>
        /// Runs the selected form with its shown fields on the main window's connection. Without a
        /// Pro or Trial licence the generator refuses Pro-only fields, and the Pro-only notice is shown.
        /// </summary>
        [RelayCommand]
        private async Task Generate()
        {
            if (SelectedReportForm == null)
            {
                MessageBox.Show("No report form selected. Please select desired report form!", "No report form", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The connection is read from the MainViewModel singleton at run time, so the current
            // choice in the main window is used.
            Connection connection = App.ServiceProvider.GetRequiredService<MainViewModel>().SelectedConnection;
            if (connection == null)
            {
                MessageBox.Show("No connection selected. Please select a connection!", "No connection", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The checks run in this order, and the first one that fails shows its message and
            // stops the run.
            if (displayFieldList.Count == 0)
            {
                MessageBox.Show("No fields selected! Please add fields to selected field list.", "No fields selected", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The form and a copy of the field list are taken before the await, so the run and its
            // result use them even if the user picks another form or edits the fields while it
            // runs.
            ReportForm reportForm = SelectedReportForm;
            List<BaseReportField> fields = displayFieldList.ToList();
            _log.LogInformation("Generate report form " + reportForm.Id + " on connection " + connection.Name);
            // The generator runs on a thread-pool thread, which keeps the window responsive; the
            // await resumes on the calling context before the results are handed on.
            Generator.ReportDoneArgs done = await Task.Run(() => _generator.Generate(connection, reportForm, fields));
            ProgressText = string.Empty;
            // When the result contains Pro-only fields, only the Pro-only notice is shown and no
            // report view is raised.
            if (done.ContainsProOnlyFields)
            {
                OnProVersionOnly(new ProOnlyEventArgs { ProOnlyMessage = done.Errors });
                return;
            }
            // Errors do not stop the event; the report view gets the rows together with the error
            // text, and HaveErrors is set from that text.
            OnReportGenerated?.Invoke(this, CreateReportGeneratedEventArgs(reportForm.Name, reportForm.ReportType, fields, done.Results, done.FilterDesc, done.GeneratedReportId, done.Errors));
        }

        /// <summary>
        /// The report view's data: one row per record, each value keyed by its field id as text,
        /// as the grid columns map them.
        /// </summary>
        internal static ReportGeneratedEventArgs CreateReportGeneratedEventArgs(string reportName, ReportTypes reportType, List<BaseReportField> fields,
            List<ReportRecord> records, string filterDesc, int generatedReportId, string errors)
        {
            // One item is made per record, with a key for every requested field.
            var results = new List<DynamicReportItem>();
            foreach (ReportRecord record in records)
            {
                var item = new DynamicReportItem();
                foreach (BaseReportField field in fields)
                {
                    // TryGetValue leaves value null when a record has no entry for the field, so
                    // item["7"] is null when field 7 is missing from that record.
                    record.FieldItems.TryGetValue(field.Id, out object value);
                    item[field.Id.ToString()] = value;
                }
                results.Add(item);
            }
            return new ReportGeneratedEventArgs
            {
                Results = results,
                ReportType = reportType,
                ReportName = reportName,
                SourceResults = records,
                SourceFields = fields,
                FilterDesc = filterDesc,
                GeneratedReportId = generatedReportId,
                HaveErrors = !string.IsNullOrEmpty(errors),
                ErrorMessages = errors
            };
        }

        [RelayCommand]
        private void NewReportForm()
        {
            // The Id -1 marks a form that does not exist yet.
            OnAddNewReportForm?.Invoke(this, new NewReportFormEventArgs { ActionViewModelId = ViewModelId, Id = -1, ReportType = ReportType });
        }

        [RelayCommand(CanExecute = nameof(IsCustomReportFormSelected))]
        private void EditReportForm()
        {
            OnAddNewReportForm?.Invoke(this, new NewReportFormEventArgs
            {
                ActionViewModelId = ViewModelId,
                Id = SelectedReportForm.Id,
                Name = SelectedReportForm.Name,
                ReportType = SelectedReportForm.ReportType,
                EditMode = true
            });
        }

        [RelayCommand(CanExecute = nameof(HasSelectedReportForm))]
        private void DuplicateReportForm()
        {
            OnAddNewReportForm?.Invoke(this, new NewReportFormEventArgs
            {
                ActionViewModelId = ViewModelId,
                Id = SelectedReportForm.Id,
                Name = SelectedReportForm.Name,
                ReportType = SelectedReportForm.ReportType,
                DuplicateReportForm = true
            });
        }

        /// <summary>
        /// The dialog writes the new name and description into the form itself.
        /// </summary>
        [RelayCommand(CanExecute = nameof(IsCustomReportFormSelected))]
        private void RenameReportForm(object owner)
        {
            // An owner that is not a Window is passed on as null.
            _dialog.ShowEditReportNameDialog(owner as Window, SelectedReportForm.Id);
        }

        /// <summary>
        /// The database deletes the form's saved reports and tasks with it.
        /// </summary>
        [RelayCommand(CanExecute = nameof(IsCustomReportFormSelected))]
        private void DeleteReportForm(object owner)
        {
            var result = _dialog.ShowYesNoQuestionDialog(owner as Window, "Delete report form",
                $"Do you really want to delete the report form '{SelectedReportForm.Name}'?\nBy deleting this report form all related data will be lost.");
            if (result.DialogResult == Dialog.DialogResult.Yes)
            {
                // Removes the tracked form and saves. The reload that follows rebuilds the tree
                // without it.
                _db.ReportForms.Remove(SelectedReportForm);
                _db.SaveChanges();
                LoadReportForms();
                // Selects the first form of the first sub group that has one. When no forms are
                // left this is null, which empties the shown field list.
                SelectedReportForm = ReportFormSubGroups.SelectMany(x => x.ReportForms).FirstOrDefault();
            }
        }

        [RelayCommand(CanExecute = nameof(HasSelectedReportForm))]
        private void SwitchFavorite()
        {
            // The tracked form is changed in place, so SaveChanges writes the new flag.
            SelectedReportForm.IsFavorite = !SelectedReportForm.IsFavorite;
            _db.SaveChanges();
            // IsFavorite does not notify, so bindings through SelectedReportForm are read again.
            OnPropertyChanged(nameof(SelectedReportForm));
        }

        [RelayCommand]
        private void Close()
        {
            // Removes this tab from the main window's list by this view model's id.
            App.ServiceProvider.GetRequiredService<MainViewModel>().RemoveReportCategoryFromActiveList(ViewModelId);
        }
    }
}
