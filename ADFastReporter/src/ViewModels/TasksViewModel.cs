/*
 * Backs the task list screen: task definitions are read from the SQLite context, each is linked by
 * name to its Windows Task Scheduler entry, and commands create, edit, delete, run or stop the
 * selected one. The list loads lazily in its getter; after a refresh, save or delete the backing
 * field is reset, PropertyChanged is raised and LoadTaskDefinitions relinks the freshly queried
 * objects. Selecting a task loads its history and re-evaluates which commands are enabled. A
 * two-second idle-priority timer asks each listed task to check its state.
 */
using ADFastReporter.Database;
using ADFastReporter.Dialog;
using ADFastReporter.Models;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ADFastReporter.ViewModels
{
    public partial class TasksViewModel : ViewModelBaseWithId
    {
        readonly ILogger<TasksViewModel> _log;
        readonly SQLiteDbContext _db;
        readonly IDialogFacade _dialog;

        public override int ViewModelId => _viewModelId;
        /// <summary>
        /// Fixed id returned through the ViewModelId override of the base class.
        /// </summary>
        int _viewModelId = 7;

        ObservableCollection<TaskDefinition> _taskDefinitionList;
        public ObservableCollection<TaskDefinition> TaskDefinitionList
        {
            get
            {
                // Queried only while the backing field is null; the items come from an
                // AsNoTracking query, so values assigned to them, such as ScheduledTask or
                // RunAsUsername, are not written back by SaveChanges.
                if (_taskDefinitionList == null)
                {
                    _taskDefinitionList = new ObservableCollection<TaskDefinition>(
                        _db.Tasks
                            .AsNoTracking()
                            .OrderBy(x => x.Name)
                            .ToList());
                }
                return _taskDefinitionList;
            }
        }

        TaskDefinition _selectedTaskDefinition;
        public TaskDefinition SelectedTaskDefinition
        {
            get { return _selectedTaskDefinition; }
            set 
            { 
                SetProperty(ref _selectedTaskDefinition, value);

                // Each of these commands' CanExecute tests for a non-null selection, so this keeps
                // their enabled state in step with the selection.
                EditCmd.NotifyCanExecuteChanged();
                DeleteCmd.NotifyCanExecuteChanged();
                RunTaskCmd.NotifyCanExecuteChanged();
                StopTaskCmd.NotifyCanExecuteChanged();

                // Clearing the selection leaves TaskHistory as it was; otherwise the history rows
                // for this task's Id are loaded oldest first.
                if (_selectedTaskDefinition != null)
                {
                    TaskHistory = new ObservableCollection<TaskHistoryItem>(
                        _db.TaskHistory
                            .AsNoTracking()
                            .Where(x => x.TaskDefinitionId == _selectedTaskDefinition.Id)
                            .OrderBy(x => x.DateTime)
                            .ToList());
                }
            }
        }

        [ObservableProperty] // Source generator will create a public TaskHistory property with its own OnPropertyChanged and related methods
        ObservableCollection<TaskHistoryItem> taskHistory;
        

        public RelayCommand<object> NewCmd { get; private set; }
        public RelayCommand<object> EditCmd { get; private set; }
        public RelayCommand<object> DeleteCmd { get; private set; }
        /// <summary>
        /// Ticks every 2000 ms at ApplicationIdle priority, so they are handled only when the
        /// dispatcher has no higher-priority work.
        /// </summary>
        readonly System.Windows.Threading.DispatcherTimer _timer = new DispatcherTimer(DispatcherPriority.ApplicationIdle) { Interval = new TimeSpan(0, 0, 0, 0, 2000) };

        public RelayCommand RunTaskCmd { get; private set; }
        public RelayCommand StopTaskCmd { get; private set; }
        public RelayCommand RefreshTasksCmd { get; private set; }

        public TasksViewModel(             
            ILogger<TasksViewModel> logger,
            SQLiteDbContext dbContext,
            IDialogFacade dialog)
        {
            _log = logger; 
            _db = dbContext;
            _dialog = dialog;

            NewCmd = new RelayCommand<object>(NewTask);
            EditCmd = new RelayCommand<object>(
                EditTask,
                x => SelectedTaskDefinition != null);
            DeleteCmd = new RelayCommand<object>(
                DeleteTask,
                x => SelectedTaskDefinition != null);
            RunTaskCmd = new RelayCommand(
                RunTask,
                () => SelectedTaskDefinition != null);
            StopTaskCmd = new RelayCommand(
                StopTask,
                () => SelectedTaskDefinition != null);
            RefreshTasksCmd = new RelayCommand(RefreshTasks);

            // Links scheduler tasks before the timer starts calling CheckState; an exception here
            // propagates out of the constructor.
            LoadTaskDefinitions();

            // Reading TaskDefinitionList here requeries the database if the field was reset to
            // null since the last tick.
            _timer.Tick += (sender, e) => 
            {
                foreach (var task in TaskDefinitionList)
                {
                    task.CheckState();
                }
            };
            _timer.Start();
        }

        private void StopTask()
        {
            // Stops only a task the scheduler reports as Running, then relinks so ScheduledTask
            // reflects the new state; any other case only shows a warning.
            if (SelectedTaskDefinition.ScheduledTask != null)
            {
                if (SelectedTaskDefinition.ScheduledTask.State == Microsoft.Win32.TaskScheduler.TaskState.Running)
                {
                    TaskSchedulerHelper.StopTask(SelectedTaskDefinition);

                    LoadTaskDefinitions();
                }
                else
                {
                    MessageBox.Show(
                        "This task isn't currently running, so there's nothing to stop." + Environment.NewLine
                        + "Its current state is '" + SelectedTaskDefinition.ScheduledTask.State.ToString() + "'.",
                        "Cannot stop task",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
            }
            else
            {
                MessageBox.Show(
                    "This task isn't registered in Windows Task Scheduler, so there's nothing to stop.",
                    "Cannot stop task",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        private void RunTask()
        {
            if (SelectedTaskDefinition.ScheduledTask != null)
            {
                // Starting is allowed only from Ready; for example, a Disabled or Running task
                // gets the warning naming its current state instead.
                if (SelectedTaskDefinition.ScheduledTask.State == Microsoft.Win32.TaskScheduler.TaskState.Ready)
                {
                    TaskSchedulerHelper.RunTask(SelectedTaskDefinition);

                    LoadTaskDefinitions();
                }
                else
                {
                    MessageBox.Show(
                        "This task can't be started right now — its current state is '" + SelectedTaskDefinition.ScheduledTask.State.ToString() + "'." + Environment.NewLine
                        + "It can only be run when the state is 'Ready'.",
                        "Cannot run task",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
            }
            else
            {
                MessageBox.Show(
                    "This task isn't registered in Windows Task Scheduler, so 'Run Now' has nothing to start." + Environment.NewLine + Environment.NewLine
                    + "Open the task, tick 'Create/Update Automatic Scheduling', and save it to register the task — then try again.",
                    "Cannot run task",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        private void RefreshTasks()
        {
            // Clearing the selection first re-evaluates the commands, and resetting the field
            // makes the next TaskDefinitionList read query the database again.
            SelectedTaskDefinition = null;
            _taskDefinitionList = null;
            OnPropertyChanged(nameof(TaskDefinitionList));
            LoadTaskDefinitions();
        }

        public void LoadTaskDefinitions()
        {
            foreach (var taskDefinition in TaskDefinitionList)
            {
                // Reset first so a task that isn't found, or whose lookup throws, doesn't keep a
                // link from an earlier load.
                taskDefinition.ScheduledTask = null;
                try
                {
                    taskDefinition.ScheduledTask = ADFastReporter.Utils.TaskSchedulerHelper.GetTaskByName(taskDefinition.Name);
                    if (taskDefinition.ScheduledTask != null)
                    {
                        // RunAsUsername is filled from TaskRunAsUsername only when the scheduler
                        // entry exists.
                        taskDefinition.RunAsUsername = taskDefinition.TaskRunAsUsername;
                    }
                    else
                    {
                        _log.LogDebug("Could not find task in Windows Task Scheduler by searching by name: " + taskDefinition.Name);
                    }
                }
                catch (Exception ex) 
                {
                    // Rethrown after logging, so one failing lookup ends the loop and later tasks
                    // get no fresh link.
                    _log.LogError(ex, "Failed to link task with Windows Task Scheduler.");
                    throw;
                }
            }
        }

        void DeleteTask(Object owner)
        {
            if (SelectedTaskDefinition != null)
            {
                // owner must be a Window, since the cast throws InvalidCastException for anything
                // else; only a Yes answer continues.
                var owR = _dialog.ShowYesNoQuestionDialog((Window)owner, 
                    "Delete?", 
                    "Are you sure you want to delete '" + SelectedTaskDefinition.Name + "'?");
                if (owR.DialogResult == DialogResult.Yes)
                {
                    // A tracked entity is fetched by Id because the list items are untracked; if
                    // the row is already gone, nothing happens.
                    var task = _db.Tasks.FirstOrDefault(x => x.Id == SelectedTaskDefinition.Id);
                    if (task != null)
                    {
                        var success = false;
                        string errMsg = "";
                        try
                        {
                            // The scheduler entry is removed first and the database row only if
                            // that succeeded, so a failure keeps the row and the list as they were
                            // and shows the error text.
                            TaskSchedulerHelper.DeleteTask(SelectedTaskDefinition);
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            _log.LogError(ex, "Failed to delete task from Windows Task Scheduler");

                            errMsg = ex.Message;
                        }

                        if (success)
                        {
                            _db.Tasks.Remove(task);
                            _db.SaveChanges();
                            _taskDefinitionList = null;
                            OnPropertyChanged(nameof(TaskDefinitionList));

                            LoadTaskDefinitions();
                        }
                        else
                        {
                            MessageBox.Show(
                                "Failed to delete a task from Windows Task Scheduler." + Environment.NewLine 
                                + "Error: " + errMsg, 
                                "Error", 
                                MessageBoxButton.OK, 
                                MessageBoxImage.Error);
                        }
                    }
                }
            }
        }

        void EditTask(Object owner)
        {
            // Only a Save result reloads the list and relinks scheduler tasks; any other result
            // leaves it untouched.
            var owR = _dialog.ShowEditTaskDialog((Window)owner, SelectedTaskDefinition.Id);
            if (owR.DialogResult == DialogResult.Save)
            {
                _taskDefinitionList = null;
                OnPropertyChanged(nameof(TaskDefinitionList));

                LoadTaskDefinitions();
            }
        }

        void NewTask(Object owner)
        {
            // Same flow as EditTask, but passes 0 instead of a selected task's Id.
            var owR = _dialog.ShowEditTaskDialog((Window)owner, 0);
            if (owR.DialogResult == DialogResult.Save)
            {
                _taskDefinitionList = null;
                OnPropertyChanged(nameof(TaskDefinitionList));

                LoadTaskDefinitions();
            }
        }
        
        /// <summary>
        /// The toolkit generates a CopyCmdLineCommand property for this method; a null selection or
        /// empty command line leaves the clipboard unchanged.
        /// </summary>
        [RelayCommand]
        void CopyCmdLine()
        {
            string cmdLineText = SelectedTaskDefinition?.CommandLine;
            if (!string.IsNullOrEmpty(cmdLineText))
            {
                Clipboard.SetText(cmdLineText);
            }
        }

        [RelayCommand]
        void OpenWinTaskScheduler()
        {
            // Path to Windows Task Scheduler console
            string taskSchedulerPath = Environment.GetEnvironmentVariable("windir") + "\\system32\\taskschd.msc";

            // UseShellExecute lets the shell open the .msc file with its associated console, since
            // without it Process.Start needs an executable file.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = taskSchedulerPath,
                UseShellExecute = true
            };

            try
            {
                Process.Start(startInfo); // This opens the Task Scheduler GUI
            }
            catch (Exception ex)
            {
                // Failures are logged and reported in a message box instead of propagating.
                _log.LogError(ex, "Failed to open Windows Task Scheduler.");
                MessageBox.Show("Failed to open Task Scheduler: " + ex.Message);
            }
        }

    }
}
