using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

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
    public partial class ReportFormViewModel : ViewModelBaseWithId
    {
        private readonly SQLiteDbContext _db;
        private readonly IDialogFacade _dialog;
        private readonly ILogger<ReportFormViewModel> _log;

        /// <summary>
        /// This is the starting id until a caller sets ViewModelId. Close and view events use it to
        /// identify this tab.
        /// </summary>
        private int _viewModelId = 100000;
        [ObservableProperty]
        private ReportTypes selectedReportType;
        [ObservableProperty]
        private bool canSave = true;
        [ObservableProperty]
        private bool canChangeType = true;
        [ObservableProperty]
        private string errorMessage;
        [ObservableProperty]
        private ReportForm newReportForm;
        [ObservableProperty]
        private ObservableCollection<FilterGroup> rootFilterGroup;
        [ObservableProperty]
        private ObservableCollection<BaseReportField> fieldList;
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

        public List<FilterGroupCondition> ConditionList
        {
            // A new list is returned on every read.
            get { return [FilterGroupCondition.AND, FilterGroupCondition.OR]; }
        }

        public RelayCommand<object> AddFilterGroupCmd { get; private set; }
        public RelayCommand<object> AddFilterCriteriaCmd { get; private set; }
        public RelayCommand<object> RemoveSelectedFilterItemCmd { get; private set; }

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
            // previousSelection is the selection from before the command changed it. A new
            // criteria is placed next to it only when it is a direct child of targetGroup, checked
            // by instance and not by value.
            FilterCriteria selectedCriteria = previousSelection as FilterCriteria;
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
            NewReportForm = new ReportForm();
            // The default name ends with today's date as eight digits, year first.
            NewReportForm.Name = "Custom report " + DateTime.Now.ToString("yyyyMMdd");
            NewReportForm.Description = "Short description";
            NewReportForm.ReportType = reportType;
            NewReportForm.IsBuiltInReportForm = false;
            NewReportForm.SubGroupID = ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS;
            NewReportForm.IsFavorite = true;
            NewReportForm.DisplayAttributes = "";
            SelectedReportType = reportType;
            CanSave = true;
            //Set up tree view
            Setup();
        }

        public void RefreshUI()
        {
            // The sender is null here, matching the sender used in OnSelectedReportTypeChanged.
            OnSelectedReportTypeChange?.Invoke(null, new ReportTypeArgs { NewReportType = SelectedReportType });
        }

        [RelayCommand]
        private void ChangeSelectedReportType(ReportTypes rp)
        {
            SelectedReportType = rp;
        }

        public void SetupEditMode(int reportFormId)
        {
            ReportForm rForm = _db.ReportForms.Where(x => x.Id == reportFormId).Include(x => x.RootFilterGroup).FirstOrDefault();
            if (rForm != null)
            {
                NewReportForm = rForm;
                SelectedReportType = NewReportForm.ReportType;
                CanChangeType = false;
                CanSave = true;
                Setup();
            }
        }

        public void SetupDuplicateMode(int reportFormId)
        {
            // AsNoTracking is used so the source form and its groups stay detached. The copies
            // built below have Id 0 and are inserted as new rows instead of changing the original.
            ReportForm rForm = _db.ReportForms.AsNoTracking().Where(x => x.Id == reportFormId)
                .Include(x => x.RootFilterGroup).FirstOrDefault();
            if (rForm != null)
            {
                NewReportForm = new ReportForm();
                NewReportForm.Name = $"{rForm.Name}(copy)";
                NewReportForm.Description = rForm.Description;
                NewReportForm.ReportType = rForm.ReportType;
                NewReportForm.DisplayAttributes = rForm.DisplayAttributes;
                NewReportForm.IsBuiltInReportForm = false;
                NewReportForm.SubGroupID = ReportFormSubGroup.SubGroups.CUSTOM_REPORT_FORMS;
                NewReportForm.IsFavorite = true;
                // CanChangeType is turned off before the type is set. Setting SelectedReportType
                // runs OnSelectedReportTypeChanged, which reloads FieldList for this type. The
                // field lookups in the copy below depend on that reload, so the order matters.
                CanChangeType = false;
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
                    // The source tree is reloaded with every nesting level, also without tracking,
                    // because the Include above only brings in the root group itself.
                    FilterGroup oldGroup = GetGroupCriterias(rForm.RootFilterGroup.Id, true);
                    if (oldGroup != null)
                    {
                        foreach (var criteria in oldGroup.Criterias)
                        {
                            // A criteria with a positive SubFilterGroupId is a nested group. Only
                            // its group is copied, and it gets no field, operation or value of its
                            // own.
                            if (criteria.SubFilterGroupId is not null and > 0)
                            {
                                NewReportForm.RootFilterGroup.Criterias.Add(
                                     new FilterCriteria
                                     {
                                         SubFilterGroup = ClongGroup(criteria.SubFilterGroup)
                                     });
                            }
                            else
                            {
                                NewReportForm.RootFilterGroup.Criterias.Add(
                                     new FilterCriteria
                                     {
                                         Field = FieldList.FirstOrDefault(x => x.Id == criteria.FieldId),
                                         Operation = criteria.Operation,
                                         Value = criteria.Value
                                     });
                            }
                        } //foreach
                    }
                } //if (rForm.RootFilterGroup != null)
                // This is reached only when the source form had no root group. In that case a
                // default tree with one empty criteria is built.
                if (RootFilterGroup == null)
                {
                    Setup();
                }
            }

            //Deep copy of a filter group with its criterias and sub groups
            FilterGroup ClongGroup(FilterGroup oldSubFilterGroup)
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
                                 SubFilterGroup = ClongGroup(criteria.SubFilterGroup)
                             });
                    }
                    else
                    {
                        newFilterGroup.Criterias.Add(
                             new FilterCriteria
                             {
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
                // RefreshValues returns the number of criteria with no field, so zero means the
                // whole tree is complete. It also writes a validation message onto each of those
                // criteria, so they show in the tree even though nothing is saved.
                if (RefreshValues(RootFilterGroup[0]) == 0 && NewReportForm != null)
                {
                    // An empty root group is not stored. The form is saved with no root filter,
                    // and a root group that already has a row (Id > 0) is deleted.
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
                        _db.ReportForms.Add(NewReportForm);
                    }
                    _db.SaveChanges();
                    // This must come after SaveChanges, because the database only assigns
                    // NewReportForm.Id for a new form during the save.
                    OnViewNewReportForm?.Invoke(this, new ViewReportFormEventArgs { ReportFormId = NewReportForm.Id, ReportType = SelectedReportType, CloseViewModelId = ViewModelId });
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether an EF error or an empty RootFilterGroup, is logged and
                // shown through ErrorMessage instead of being thrown to the view.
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
            OnCloseNewReportForm?.Invoke(this, new RemoveTabEventArgs { ActionViewModelId = ViewModelId });
        }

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
                // Only criteria that have a parent group are removed. Selecting a group, or the
                // root itself, removes nothing.
                if (toBeRemovedCriteria != null && toBeRemovedCriteria.ParentFilterGroup != null)
                {
                    toBeRemovedCriteria.ParentFilterGroup.Criterias.Remove(toBeRemovedCriteria);
                }
            }
        }

        private void AddFilterCriteria(object obj)
        {
            // The selection is captured before obj replaces it, so that InsertRelativeToSelection
            // can still place the new item next to what the user had selected.
            var previousSelection = SelectedFilterTreeItem;
            if (obj is FilterGroup || obj is FilterCriteria)
            {
                SelectedFilterTreeItem = obj;
            }
            if (SelectedFilterTreeItem != null)
            {
                FilterCriteria selectedFilterCriteria = SelectedFilterTreeItem as FilterCriteria;
                // A criteria that holds a sub group receives the new criteria inside that sub
                // group. A plain criteria that is selected adds nothing here.
                if (selectedFilterCriteria != null && selectedFilterCriteria.SubFilterGroup != null)
                {
                    FilterCriteria newFilter = new()
                    {
                        ParentFilterGroup = selectedFilterCriteria.SubFilterGroup
                    };
                    InsertRelativeToSelection(selectedFilterCriteria.SubFilterGroup, newFilter, previousSelection);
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
            var previousSelection = SelectedFilterTreeItem;
            if (obj is FilterGroup || obj is FilterCriteria)
            {
                SelectedFilterTreeItem = obj;
            }
            if (SelectedFilterTreeItem != null)
            {
                FilterCriteria selectedFilterGroup = SelectedFilterTreeItem as FilterCriteria;
                // Groups are only added inside a criteria that already has a sub group. The new
                // group starts as AND with one empty criteria, so it never shows up empty in the
                // tree.
                if (selectedFilterGroup != null && selectedFilterGroup.SubFilterGroup != null)
                {
                    FilterCriteria currentCriterias = selectedFilterGroup;
                    FilterCriteria newFilter = new()
                    {
                        ParentFilterGroup = currentCriterias.SubFilterGroup
                    };
                    newFilter.SubFilterGroup = new FilterGroup()
                    {
                        ParentFilterCriteria = newFilter,
                        Condition = FilterGroupCondition.AND,
                        Criterias = [new FilterCriteria()]
                    };
                    InsertRelativeToSelection(currentCriterias.SubFilterGroup, newFilter, previousSelection);
                    SelectedFilterTreeItem = newFilter;
                }
            }
        }

        /// <summary>
        /// Setup proper sub criterias or filter group
        /// </summary>
        public void Setup()
        {
            // RootFilterGroup is always a collection of one group, because the tree view binds to
            // a list of roots.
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
                // The stored tree is rebuilt from the database by its Id. This replaces any
                // unsaved edits held in RootFilterGroup.
                FilterGroup rootFilterGroup = GetGroupCriterias(NewReportForm.RootFilterGroup.Id);
                RootFilterGroup = [rootFilterGroup];
            }
        }


        /// <summary>
        /// Get filter group -> criteria -> field
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="noTracking"></param>
        /// <returns></returns>
        public FilterGroup GetGroupCriterias(int groupId, bool noTracking = false)
        {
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
                // This expects the group Id to exist. Each nested group is loaded by its own
                // query, so the number of queries grows with the number of nested groups.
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
            int errorCounter = 0;
            foreach (var criteria in group.Criterias)
            {
                // Criteria that hold a sub group are not checked for a field. Only the criteria
                // inside them are counted.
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

        partial void OnSelectedReportTypeChanged(ReportTypes value)
        {
            if (NewReportForm != null)
            {
                NewReportForm.ReportType = value;
                OnSelectedReportTypeChange?.Invoke(null, new ReportTypeArgs { NewReportType = value });
                // If a tree already exists, a type change rebuilds it through Setup, because the
                // fields in the old criteria may not exist for the new type.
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
