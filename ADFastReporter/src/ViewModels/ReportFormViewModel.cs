/*
 * Backs the report form editor tab. It creates, edits or copies a report form and its nested tree
 * of filter groups and criteria, then writes it through the SQLite EF Core context. When the form
 * is found, SetupNewReportForm, SetupEditMode or SetupDuplicateMode fills NewReportForm and gives
 * RootFilterGroup its one root group, which the tree binds to. Changing SelectedReportType reloads
 * the filterable fields and, once a tree exists, rebuilds it. Each leaf criteria gets a value
 * editor view model chosen by its field's data type and operation, and editor changes are written
 * back into the criteria's Value as text. Saving first checks that every leaf criteria has a
 * field, then stores the form and raises an event carrying its id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Dialog;
using ADFastReporter.FilterValueControls;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporterLib;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.ViewModels
{
    public partial class ReportFormViewModel : ViewModelBaseWithId
    {
        /// <summary>
        /// The EF Core context used for every read and for the final save. In edit mode the tree's
        /// entities are tracked by it, so SaveChanges writes tree edits without any explicit update
        /// call.
        /// </summary>
        private readonly SQLiteDbContext _db;
        private readonly IDialogFacade _dialog;
        private readonly ILogger<ReportFormViewModel> _log;

        /// <summary>
        /// Starts at 100000 and can be replaced through ViewModelId. It is passed in the close and
        /// view events as this tab's view model id.
        /// </summary>
        private int _viewModelId = 100000;
        /// <summary>
        /// Setting it runs OnSelectedReportTypeChanged below, which refreshes FieldList and may
        /// rebuild the tree. The toolkit calls that hook only when the value actually changes.
        /// </summary>
        [ObservableProperty]
        private ReportTypes selectedReportType;
        [ObservableProperty]
        private bool canSave = true;
        [ObservableProperty]
        private bool canChangeType = true;
        /// <summary>
        /// Holds the message of the last exception caught while saving.
        /// </summary>
        [ObservableProperty]
        private string errorMessage;
        [ObservableProperty]
        private ReportForm newReportForm;
        /// <summary>
        /// Once set, holds one group, the root, wrapped in a collection so a tree control can bind
        /// to it. It stays null until Setup or duplicate mode assigns it.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<FilterGroup> rootFilterGroup;
        /// <summary>
        /// The fields offered for the current report type, refilled on each type change. Duplicate
        /// mode also looks up copied fields here by id.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<BaseReportField> fieldList;
        /// <summary>
        /// The tree item that the add and remove commands act on. A command parameter that is a
        /// group or criteria replaces it first.
        /// </summary>
        [ObservableProperty]
        private object selectedFilterTreeItem;

        public override int ViewModelId
        {
            get => _viewModelId;
            set => _viewModelId = value;
        }

        public event EventHandler<RemoveTabEventArgs> OnCloseNewReportForm;
        public event EventHandler<ViewReportFormEventArgs> OnViewNewReportForm;
        public event EventHandler<ReportTypeArgs> OnSelectedReportTypeChange;

        /// <summary>
        /// A new two-item list on every read, giving the choices for a group's condition.
        /// </summary>
        public List<FilterGroupCondition> ConditionList
        {
            get { return [FilterGroupCondition.AND, FilterGroupCondition.OR]; }
        }

        public RelayCommand<object> AddFilterGroupCmd { get; private set; }
        public RelayCommand<object> AddFilterCriteriaCmd { get; private set; }
        public RelayCommand<object> RemoveSelectedFilterItemCmd { get; private set; }

        /// <summary>
        /// Only wires the three tree commands. The form and tree stay empty until one of the setup
        /// methods runs.
        /// </summary>
        public ReportFormViewModel(SQLiteDbContext db, ILogger<ReportFormViewModel> log, IDialogFacade dialog) : base()
        {
            this._db = db;
            _log = log;
            _dialog = dialog;
            AddFilterGroupCmd = new RelayCommand<object>(AddFilterGroup);
            AddFilterCriteriaCmd = new RelayCommand<object>(AddFilterCriteria);
            RemoveSelectedFilterItemCmd = new RelayCommand<object>(RemoveSelectedFilterItem);
        }

        /// <summary>
        /// Insert newItem right after the previously selected criteria if that
        /// selection lives directly in targetGroup. Otherwise append at the end.
        /// </summary>
        private void InsertRelativeToSelection(FilterGroup targetGroup, FilterCriteria newItem, object previousSelection)
        {
            // Runs first, so the new criteria, or each criteria inside its sub group, has a value
            // editor and change handler before it appears in the tree.
            SetupValueEditor(newItem);
            FilterCriteria selectedCriteria = previousSelection as FilterCriteria;
            // Example: targetGroup holds A, B, C and B was selected before the command. IndexOf
            // gives 1, so the new item goes to index 2 and the group reads A, B, new, C. A
            // selected group, or a criteria in another group, falls through to the append.
            if (selectedCriteria != null && ReferenceEquals(selectedCriteria.ParentFilterGroup, targetGroup))
            {
                int idx = targetGroup.Criterias.IndexOf(selectedCriteria);
                if (idx >= 0)
                {
                    targetGroup.Criterias.Insert(idx + 1, newItem);
                    return;
                }
            }
            targetGroup.Criterias.Add(newItem);
        }

        /// <summary>
        /// Setup a new report form view model
        /// </summary>
        /// <param name="reportType"></param>
        public void SetupNewReportForm(ReportTypes reportType)
        {
            // Defaults for a brand new custom form; the name carries today's date in yyyyMMdd
            // form. Id stays at its default, which SaveReportForm treats as a form to add.
            NewReportForm = new ReportForm();
            NewReportForm.Name = "Custom report " + DateTime.Now.ToString("yyyyMMdd");
            NewReportForm.Description = "Short description";
            NewReportForm.ReportType = reportType;
            NewReportForm.IsBuiltInReportForm = false;
            NewReportForm.SubGroupID = ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS;
            NewReportForm.IsFavorite = true;
            NewReportForm.DisplayAttributes = "";
            // Reloads FieldList through OnSelectedReportTypeChanged when the type differs from the
            // current one. Setup below then builds a fresh one-criteria tree, because the new form
            // has no root group.
            SelectedReportType = reportType;
            CanSave = true;
            //Set up tree view
            Setup();
        }

        public void RefreshUI()
        {
            // Raises the type change event again for the current type, with a null sender as in
            // OnSelectedReportTypeChanged. Fields and tree are left untouched.
            OnSelectedReportTypeChange?.Invoke(null, new ReportTypeArgs { NewReportType = SelectedReportType });
        }

        /// <summary>
        /// Generates ChangeSelectedReportTypeCommand; the setter does the real work through
        /// OnSelectedReportTypeChanged.
        /// </summary>
        [RelayCommand]
        private void ChangeSelectedReportType(ReportTypes rp)
        {
            SelectedReportType = rp;
        }

        public void SetupEditMode(int reportFormId)
        {
            // A tracked query, so the form and root group are the instances SaveChanges later
            // writes. Setup then loads the rest of the tree through the same context. If no form
            // has this id, nothing changes.
            ReportForm rForm = _db.ReportForms.Where(x => x.Id == reportFormId).Include(x => x.RootFilterGroup).FirstOrDefault();
            if (rForm != null)
            {
                NewReportForm = rForm;
                SelectedReportType = NewReportForm.ReportType;
                // The type is fixed while an existing form is being edited.
                CanChangeType = false;
                CanSave = true;
                Setup();
            }
        }

        public void SetupDuplicateMode(int reportFormId)
        {
            // AsNoTracking keeps the source form and its tree out of the context, so the copy
            // built below is the only thing SaveReportForm adds.
            ReportForm rForm = _db.ReportForms.AsNoTracking().Where(x => x.Id == reportFormId)
                .Include(x => x.RootFilterGroup).FirstOrDefault();
            if (rForm != null)
            {
                NewReportForm = new ReportForm();
                // Only these properties are copied. Id is left at its default, so the save inserts
                // a new row. A form named "Users" becomes "Users(copy)".
                NewReportForm.Name = $"{rForm.Name}(copy)";
                NewReportForm.Description = rForm.Description;
                NewReportForm.ReportType = rForm.ReportType;
                NewReportForm.DisplayAttributes = rForm.DisplayAttributes;
                NewReportForm.IsBuiltInReportForm = false;
                NewReportForm.SubGroupID = ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS;
                NewReportForm.IsFavorite = true;
                CanChangeType = false;
                // Runs before the tree copy because, on a type change, it fills FieldList, which
                // the field lookups below read. While RootFilterGroup is still null, the type hook
                // skips Setup.
                SelectedReportType = NewReportForm.ReportType;
                if (rForm.RootFilterGroup != null)
                {
                    FilterGroup rGroup = new()
                    {
                        Condition = rForm.RootFilterGroup.Condition,
                        Criterias = []
                    };
                    RootFilterGroup = [rGroup];
                    //basically it complicate due to we need to create a deep copy of FilterGroup and it's Criterias (including their children) !
                    NewReportForm.RootFilterGroup = rGroup;
                    // Loads the source tree to full depth without tracking, with each criteria's
                    // field and each sub group.
                    FilterGroup oldGroup = GetGroupCriterias(rForm.RootFilterGroup.Id, true);
                    if (oldGroup != null)
                    {
                        foreach (var criteria in oldGroup.Criterias)
                        {
                            // A criteria holding a sub group is copied as a new wrapper around a
                            // deep clone of that group. Any other criteria copies its operation
                            // and value, and takes the field with the same id from FieldList; that
                            // field is null when it is not offered for this type.
                            if (criteria.SubFilterGroupId is not null and > 0)
                            {
                                NewReportForm.RootFilterGroup.Criterias.Add(
                                     new FilterCriteria
                                     {
                                         ParentFilterGroup = rGroup,
                                         SubFilterGroup = CloneGroup(criteria.SubFilterGroup)
                                     });
                            }
                            else
                            {
                                NewReportForm.RootFilterGroup.Criterias.Add(
                                     new FilterCriteria
                                     {
                                         ParentFilterGroup = rGroup,
                                         Field = FieldList.FirstOrDefault(x => x.Id == criteria.FieldId),
                                         Operation = criteria.Operation,
                                         Value = criteria.Value
                                     });
                            }
                        } //foreach
                    }
                    // SetupValueEditor builds editors with keepValue true, so the copied values
                    // survive. Nested groups are reached through its recursion.
                    rGroup.Criterias.ToList().ForEach(SetupValueEditor);
                } //if (rForm.RootFilterGroup != null)
                // Only a source form with no root group reaches Setup here, which gives the copy a
                // fresh tree with one empty criteria.
                if (RootFilterGroup == null)
                {
                    Setup();
                }
            }

            //Deep copy of a filter group with its criterias and sub groups
            FilterGroup CloneGroup(FilterGroup oldSubFilterGroup)
            {
                FilterGroup newFilterGroup = new FilterGroup();
                newFilterGroup.Condition = oldSubFilterGroup.Condition;
                newFilterGroup.Criterias = [];
                foreach (var criteria in oldSubFilterGroup.Criterias)
                {
                    if (criteria.SubFilterGroupId is not null and > 0)
                    {
                        newFilterGroup.Criterias.Add(
                             new FilterCriteria
                             {
                                 ParentFilterGroup = newFilterGroup,
                                 SubFilterGroup = CloneGroup(criteria.SubFilterGroup)
                             });
                    }
                    else
                    {
                        newFilterGroup.Criterias.Add(
                             new FilterCriteria
                             {
                                 ParentFilterGroup = newFilterGroup,
                                 Field = FieldList.FirstOrDefault(x => x.Id == criteria.FieldId),
                                 Operation = criteria.Operation,
                                 Value = criteria.Value
                             });
                    }
                } //foreach
                return newFilterGroup;
            }
        }

        /// <summary>
        /// Save the new report form into date base (if everything is ok)
        /// </summary>
        [RelayCommand]
        private void SaveReportForm()
        {
            try
            {
                // RefreshValues both marks and counts criteria that lack a field. Nothing is
                // written unless the count is zero.
                if (RefreshValues(RootFilterGroup[0]) == 0 && NewReportForm != null)
                {
                    // A root group with no criteria is not stored. If it was saved before
                    // (positive Id), its row is removed and the form loses its root group.
                    if (RootFilterGroup[0].Criterias.Count > 0)
                    {
                        NewReportForm.RootFilterGroup = RootFilterGroup[0];
                    }
                    else
                    {
                        NewReportForm.RootFilterGroup = null;
                        if (RootFilterGroup[0].Id > 0)
                        {
                            _db.FilterGroup.Remove(RootFilterGroup[0]);
                        }
                    }

                    //New form ?
                    if (NewReportForm.Id <= 0)
                    {
                        // Only unsaved forms are added. An edited form is already tracked, so
                        // SaveChanges writes it and its changed tree.
                        _db.ReportForms.Add(NewReportForm);
                    }
                    _db.SaveChanges();
                    // By now SaveChanges has filled in the Id of a new form, so the event carries
                    // the stored id along with this view model's id for the tab to close.
                    OnViewNewReportForm?.Invoke(this, new ViewReportFormEventArgs { ReportFormId = NewReportForm.Id, ReportType = SelectedReportType, CloseViewModelId = ViewModelId });
                }
            }
            catch (Exception ex)
            {
                // Any exception in the save path is logged and shown through ErrorMessage instead
                // of propagating.
                _log.LogError(ex, "Failed to save new report form!");
                ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Close the tab/view
        /// </summary>
        [RelayCommand]
        private void CancelReportForm()
        {
            // Only asks the host to remove this tab; nothing is saved or reset.
            OnCloseNewReportForm?.Invoke(this, new RemoveTabEventArgs { ActionViewModelId = ViewModelId });
        }

        /// <summary>
        /// Only criteria are removed; a selected group stays in place. Removing a criteria that
        /// wraps a sub group drops that whole subtree. The selection is not cleared afterwards.
        /// </summary>
        private void RemoveSelectedFilterItem(object obj)
        {
            if (obj is FilterGroup || obj is FilterCriteria)
            {
                SelectedFilterTreeItem = obj;
            }
            if (SelectedFilterTreeItem != null)
            {
                //Cleanup tree
                FilterCriteria toBeRemovedCriteria = SelectedFilterTreeItem as FilterCriteria;
                if (toBeRemovedCriteria != null && toBeRemovedCriteria.ParentFilterGroup != null)
                {
                    toBeRemovedCriteria.ParentFilterGroup.Criterias.Remove(toBeRemovedCriteria);
                }
            }
        }

        private void AddFilterCriteria(object obj)
        {
            // Captured before the parameter replaces the selection. A button on a group can then
            // still place the new criteria after the criteria that was selected inside that group.
            var previousSelection = SelectedFilterTreeItem;
            if (obj is FilterGroup || obj is FilterCriteria)
            {
                SelectedFilterTreeItem = obj;
            }
            if (SelectedFilterTreeItem != null)
            {
                FilterCriteria selectedFilterCriteria = SelectedFilterTreeItem as FilterCriteria;
                // A criteria that wraps a sub group counts as that group. A plain criteria, or no
                // selection at all, adds nothing.
                if (selectedFilterCriteria != null && selectedFilterCriteria.SubFilterGroup != null)
                {
                    FilterCriteria newFilter = new()
                    {
                        ParentFilterGroup = selectedFilterCriteria.SubFilterGroup
                    };
                    InsertRelativeToSelection(selectedFilterCriteria.SubFilterGroup, newFilter, previousSelection);
                    // Moving the selection to the new item makes repeated adds form a run, each
                    // placed after the previous one.
                    SelectedFilterTreeItem = newFilter;
                }
                else
                {
                    FilterGroup selectedFilterGroup = SelectedFilterTreeItem as FilterGroup;
                    if (selectedFilterGroup != null)
                    {
                        FilterCriteria newFilter = new()
                        {
                            ParentFilterGroup = selectedFilterGroup
                        };
                        InsertRelativeToSelection(selectedFilterGroup, newFilter, previousSelection);
                        SelectedFilterTreeItem = newFilter;
                    }
                }
            }
        }
        private void AddFilterGroup(object obj)
        {
            // Selection handling matches AddFilterCriteria: the old selection is kept for
            // placement, and a group or criteria parameter becomes the new selection.
            var previousSelection = SelectedFilterTreeItem;
            if (obj is FilterGroup || obj is FilterCriteria)
            {
                SelectedFilterTreeItem = obj;
            }
            if (SelectedFilterTreeItem != null)
            {
                FilterCriteria selectedFilterGroup = SelectedFilterTreeItem as FilterCriteria;
                // Groups are added inside a selected group, or inside the sub group of a selected
                // criteria. The new group starts as AND with one empty criteria, so it never shows
                // up empty in the tree.
                FilterGroup targetGroup = selectedFilterGroup?.SubFilterGroup ?? SelectedFilterTreeItem as FilterGroup;
                if (targetGroup != null)
                {
                    FilterCriteria newFilter = new()
                    {
                        ParentFilterGroup = targetGroup
                    };
                    newFilter.SubFilterGroup = new FilterGroup()
                    {
                        ParentFilterCriteria = newFilter,
                        Condition = FilterGroupCondition.AND,
                        Criterias = [new FilterCriteria()]
                    };
                    // InsertRelativeToSelection also sets up the editor for the empty criteria
                    // inside the new group, through SetupValueEditor's recursion.
                    InsertRelativeToSelection(targetGroup, newFilter, previousSelection);
                    SelectedFilterTreeItem = newFilter;
                }
            }
        }

        /// <summary>
        /// Setup proper sub criterias or filter group
        /// </summary>
        public void Setup()
        {
            // A form with no stored root group gets a fresh AND group holding one criteria with no
            // field.
            if (NewReportForm.RootFilterGroup == null)
            {
                RootFilterGroup = [];
                FilterGroup filterGroup = new()
                {
                    Condition = FilterGroupCondition.AND
                };
                FilterCriteria firstCriteria = new()
                {
                    Field = null,
                    ParentFilterGroup = filterGroup
                };
                filterGroup.Criterias = [firstCriteria];
                RootFilterGroup.Add(filterGroup);
            }
            else
            {
                // Otherwise the stored tree is reloaded to full depth with tracking, so edits made
                // in the tree land on the tracked entities.
                FilterGroup rootFilterGroup = GetGroupCriterias(NewReportForm.RootFilterGroup.Id);
                RootFilterGroup = [rootFilterGroup];
            }
            // Editors are built with keepValue true, so stored values are kept while the tree is
            // prepared.
            RootFilterGroup[0].Criterias.ToList().ForEach(SetupValueEditor);
        }

        /// <summary>
        /// Gives a criteria, or each criteria of the group it holds, the editor of its value, and a
        /// new one whenever its field or operation changes.
        /// </summary>
        private void SetupValueEditor(FilterCriteria criteria)
        {
            // A criteria that wraps a group has no value of its own; only the leaves below it get
            // editors.
            if (criteria.SubFilterGroup != null)
            {
                criteria.SubFilterGroup.Criterias.ToList().ForEach(SetupValueEditor);
                return;
            }
            // Removing the handler first means a criteria that is set up more than once still runs
            // the handler only once per change.
            criteria.PropertyChanged -= Criteria_PropertyChanged;
            criteria.PropertyChanged += Criteria_PropertyChanged;
            criteria.ValueEditor = CreateValueEditor(criteria, true);
        }

        private void Criteria_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: switching to a field whose operation list lacks the current operation sets
            // Operation to the first one offered. That change comes back through this handler as
            // an Operation change, so the Field change itself builds no editor.
            FilterCriteria criteria = (FilterCriteria)sender;
            // A new field keeps the operation only when its type offers it, otherwise it gets the
            // type's first one, which also brings a new editor.
            if (e.PropertyName == nameof(FilterCriteria.Field) && criteria.OperationList.Count > 0 && !criteria.OperationList.Contains(criteria.FilterOperation))
            {
                criteria.Operation = criteria.OperationList[0].OperatorType;
            }
            else if (e.PropertyName is nameof(FilterCriteria.Field) or nameof(FilterCriteria.Operation))
            {
                // keepValue is false here, so a changed field or operation resets Value from the
                // new editor's defaults.
                criteria.ValueEditor = CreateValueEditor(criteria);
            }
        }

        /// <summary>
        /// The editor for the criteria's field type and operation, filled from the stored value.
        /// Each change is written back into Value in the form FilterUtils reads: dates as short
        /// dates ("from;to" for between), day counts ("30", or "30;BEFORE"/"30;AFTER" relative),
        /// combos by code, or by their text for true/false, dial-in and Exchange object types.
        /// Operations that take no value get no editor and an empty value. keepValue leaves a stored
        /// value as it is until the editor changes.
        /// </summary>
        private object CreateValueEditor(FilterCriteria criteria, bool keepValue = false)
        {
            // These operations take no value. With keepValue true, as during setup, a stored value
            // is left as it is.
            if (criteria.Field == null || criteria.Operation is FilterOperations.Operations.IsEmpty or FilterOperations.Operations.NotEmpty
                or FilterOperations.Operations.Today or FilterOperations.Operations.IsBeforeToday or FilterOperations.Operations.Yesterday
                or FilterOperations.Operations.Tomorrow or FilterOperations.Operations.PriorYear or FilterOperations.Operations.BeyondYear
                or FilterOperations.Operations.ThisMonth)
            {
                if (criteria.Field != null && !keepValue)
                {
                    criteria.Value = null;
                }
                return null;
            }
            FieldDataTypes dataType = criteria.Field.DataType;
            // A missing value splits into one empty part, so nothing parses and the editor keeps
            // its defaults. Example: "30;AFTER" gives the parts "30" and "AFTER".
            string[] parts = (criteria.Value ?? "").Split(';');
            // The container and DN pickers browse through the connection selected in the main view
            // model.
            Connection connection = App.ServiceProvider.GetRequiredService<MainViewModel>().SelectedConnection;
            ObservableObject editor;
            Func<string> getValue;
            if (FieldUtils.UseDateControls(dataType))
            {
                var date = App.ServiceProvider.GetRequiredService<DateActionParamViewModel>();
                // The operation picks what the date editor edits. InLast and InNext take a day
                // count, the relative comparisons take a count with before or after, the between
                // operations take two dates, and anything else takes one date.
                date.Mode = criteria.Operation switch
                {
                    FilterOperations.Operations.InLast or FilterOperations.Operations.InNext => DateActionParamViewModel.DateParamMode.DayCount,
                    FilterOperations.Operations.GreaterRelative or FilterOperations.Operations.LessRelative => DateActionParamViewModel.DateParamMode.DayCountRelative,
                    FilterOperations.Operations.Between or FilterOperations.Operations.NotBetween => DateActionParamViewModel.DateParamMode.DateBetween,
                    _ => DateActionParamViewModel.DateParamMode.Date
                };
                // A number is read as a day count before any date parse is tried. With "30;AFTER",
                // DayCount becomes 30, parts[1] is not a date, and the relative index below
                // becomes 1. Dates are parsed with the current culture, matching the short dates
                // written back below.
                if (int.TryParse(parts[0], out int days))
                {
                    date.DayCount = days;
                }
                else if (DateTime.TryParse(parts[0], out DateTime date1))
                {
                    date.ParamValue = date1;
                }
                if (parts.Length == 2 && DateTime.TryParse(parts[1], out DateTime date2))
                {
                    date.ParamValue2 = date2;
                }
                date.SelectedRelativeModeIndex = parts.Length == 2 && parts[1] == "AFTER" ? 1 : 0;
                editor = date;
                getValue = () => date.Mode switch
                {
                    DateActionParamViewModel.DateParamMode.DayCount => date.DayCount.ToString(),
                    DateActionParamViewModel.DateParamMode.DayCountRelative => date.DayCount + (date.SelectedRelativeModeIndex == 0 ? ";BEFORE" : ";AFTER"),
                    DateActionParamViewModel.DateParamMode.DateBetween => date.ParamValue.ToShortDateString() + ";" + date.ParamValue2.ToShortDateString(),
                    _ => date.ParamValue.ToShortDateString()
                };
            }
            else if (FieldUtils.UseContainerControls(dataType))
            {
                var container = App.ServiceProvider.GetRequiredService<ContainerActionParamViewModel>();
                container.Connection = connection;
                container.ParamValue = criteria.Value;
                editor = container;
                getValue = () => container.ParamValue;
            }
            else if (FieldUtils.UseADOControls(dataType))
            {
                var dn = App.ServiceProvider.GetRequiredService<DNActionParamViewModel>();
                dn.Connection = connection;
                dn.ObjectDN = criteria.Value;
                editor = dn;
                getValue = () => dn.ObjectDN;
            }
            else
            {
                // Text box types get no combo. Types flagged for bool combos, and every type from
                // SCRIPT through TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION, get the bool mode. A few
                // more types map to their own lists, and any other type falls back to a plain text
                // editor.
                ComboBoxActionParamViewModel.ComboBoxMode? mode = FieldUtils.UseTextBoxControls(dataType) ? null
                    : FieldUtils.UseBoolCB(dataType) || (dataType >= FieldDataTypes.SCRIPT && dataType <= FieldDataTypes.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION) ? ComboBoxActionParamViewModel.ComboBoxMode.Bool
                    : dataType switch
                    {
                        FieldDataTypes.SAMACC_TYPE => ComboBoxActionParamViewModel.ComboBoxMode.AccType,
                        FieldDataTypes.GROUP_TYPE => ComboBoxActionParamViewModel.ComboBoxMode.GroupType,
                        FieldDataTypes.GROUP_SCOPE => ComboBoxActionParamViewModel.ComboBoxMode.GroupScope,
                        FieldDataTypes.GPOSTATE_TYPE => ComboBoxActionParamViewModel.ComboBoxMode.GPOState,
                        FieldDataTypes.SYSFLAG_TYPE => ComboBoxActionParamViewModel.ComboBoxMode.SysFlags,
                        FieldDataTypes.DIAL_IN => ComboBoxActionParamViewModel.ComboBoxMode.DialIn,
                        FieldDataTypes.EXCH_OBJECT_TYPE => ComboBoxActionParamViewModel.ComboBoxMode.ExchObjectType,
                        _ => null
                    };
                if (mode != null)
                {
                    var combo = App.ServiceProvider.GetRequiredService<ComboBoxActionParamViewModel>();
                    combo.Mode = mode;
                    // Bool, dial-in and Exchange object type values are stored as the item's text
                    // and matched ignoring case. The other modes store and match the key's number.
                    bool byText = mode is ComboBoxActionParamViewModel.ComboBoxMode.Bool or ComboBoxActionParamViewModel.ComboBoxMode.DialIn or ComboBoxActionParamViewModel.ComboBoxMode.ExchObjectType;
                    // If several items match, the last one wins. No match leaves the combo's
                    // default key.
                    foreach (var item in combo.ValueList.Where(x => (byText ? x.Value : x.Key.ToString()).Equals(criteria.Value, StringComparison.OrdinalIgnoreCase)))
                    {
                        combo.ParamKey = item.Key;
                    }
                    // SysFlags keeps its selection in the long list, so it is matched and written
                    // back separately.
                    foreach (var item in combo.ValueListLong.Where(x => x.Key.ToString() == criteria.Value))
                    {
                        combo.ParamKeyLong = item.Key;
                    }
                    editor = combo;
                    getValue = () => mode == ComboBoxActionParamViewModel.ComboBoxMode.SysFlags ? combo.ParamKeyLong.ToString() : byText ? combo.ValueList[combo.ParamKey] : combo.ParamKey.ToString();
                }
                else
                {
                    var text = App.ServiceProvider.GetRequiredService<StringActionParamViewModel>();
                    text.ParamValue = criteria.Value;
                    editor = text;
                    getValue = () => text.ParamValue;
                }
            }
            // Every property change on the editor rewrites Value, not only changes to the edited
            // value itself.
            editor.PropertyChanged += (sender, e) => criteria.Value = getValue();
            // With keepValue false, or with no stored value, Value is set at once from the
            // editor's state, so the stored text matches what the editor shows.
            if (!keepValue || string.IsNullOrEmpty(criteria.Value))
            {
                criteria.Value = getValue();
            }
            return editor;
        }


        /// <summary>
        /// Get filter group -> criteria -> field
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="noTracking"></param>
        /// <returns></returns>
        public FilterGroup GetGroupCriterias(int groupId, bool noTracking = false)
        {
            // noTracking applies at every level, because the recursive call passes it on.
            FilterGroup filterGroup;
            if (noTracking)
            {
                filterGroup = _db.FilterGroup
                    .AsNoTracking()
                .Include(group => group.Criterias) // Load Criterias for the group
                    .ThenInclude(criteria => criteria.Field) // Load Field for each Criteria
                .FirstOrDefault(x => x.Id == groupId);
            }
            else
            {
                filterGroup = _db.FilterGroup
                .Include(group => group.Criterias) // Load Criterias for the group
                    .ThenInclude(criteria => criteria.Field) // Load Field for each Criteria
                .FirstOrDefault(x => x.Id == groupId);
            }
            {
                // Each call runs one query, and sub groups are loaded by recursing on their ids.
                // Each loaded group replaces criteria.SubFilterGroup, so the returned tree is
                // complete to any depth.
                foreach (var criteria in filterGroup.Criterias)
                {
                    if (criteria.SubFilterGroupId is not null and > 0)
                    {
                        criteria.SubFilterGroup = GetGroupCriterias(criteria.SubFilterGroupId.Value, noTracking);
                    }
                }
            }

            return filterGroup;
        }

        /// <summary>
        /// Refresh the root filter and check if we have errors
        /// </summary>
        /// <returns></returns>
        private int RefreshValues(FilterGroup group)
        {
            // Example: a root with one criteria that lacks a field and a sub group holding two
            // such criteria returns 3, and each of the three gets the message. A group with no
            // criteria adds 0.
            int errorCounter = 0;
            foreach (var criteria in group.Criterias)
            {
                if (criteria.SubFilterGroup != null)
                {
                    errorCounter += RefreshValues(criteria.SubFilterGroup);
                }
                else
                {
                    if (criteria.Field == null)
                    {
                        criteria.SaveValidationError = "Please select a field!";
                        errorCounter++;
                    }
                }
            } //foreach
            return errorCounter;
        }

        /// <summary>
        /// Called by the toolkit after SelectedReportType changes. It updates the form's type and
        /// tells listeners. When a tree exists, it rebuilds it from NewReportForm.RootFilterGroup,
        /// which for an unsaved new form drops any criteria added so far.
        /// </summary>
        partial void OnSelectedReportTypeChanged(ReportTypes value)
        {
            // The fields below are reloaded even when no form exists yet. They keep only those
            // whose report type flags include this type and that allow filtering, sorted by
            // display name.
            if (NewReportForm != null)
            {
                NewReportForm.ReportType = value;
                OnSelectedReportTypeChange?.Invoke(null, new ReportTypeArgs { NewReportType = value });
                if (RootFilterGroup != null) //in case - we click on "edit" a custom report form, only "change type" is allowed to use and trigger this.
                {
                    Setup();
                }
            }
            //Update available fields
            FieldList = new ObservableCollection<BaseReportField>(
                _db.Fields
                .Where(x => (x.ReportType.HasFlag(value)) && (x.NoFilter == false))
                .OrderBy(x => x.DisplayName)
                .ToList());
        }
    }
}
