/*
 * Backs the dialog that creates or edits a scheduled report task. Setup loads an existing
 * TaskDefinition by id or builds a new one with defaults. The view edits EditorTaskDefinition
 * through bound properties and through commands that open sub-dialogs for fields, export folder
 * and email. SaveData writes the task to the SQLite context and, when CreateWinTask is set,
 * registers it with Windows Task Scheduler. Whenever SelectedReportType changes, the form list is
 * requeried and the first matching form becomes the task's form. Setup must run before SaveData,
 * since SaveData reads EditorTaskDefinition directly.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DialogResult = ADFastReporter.Dialog.DialogResult;

namespace ADFastReporter.Dialog;

public partial class TaskDialogViewModel : DialogViewModelBase
{
    private readonly SQLiteDbContext _db;
    private readonly IDialogFacade _dialog;

    [ObservableProperty]
    private TaskDefinition editorTaskDefinition;

    [ObservableProperty]
    private ReportTypes selectedReportType;

    [ObservableProperty]
    private List<ReportForm> reportFormList;

    [ObservableProperty]
    private bool editingExistingTask;

    [ObservableProperty]
    private string saveError;

    [ObservableProperty]
    private bool showSaveError;

    /// <summary>
    /// Runs a fresh query on every read, sorted by name; Setup uses it to pick the connection
    /// flagged UseAsDefault.
    /// </summary>
    public IEnumerable<Connection> ConnectionList => _db.Connections.OrderBy(x => x.Name).ToList();

    public TaskDialogViewModel(SQLiteDbContext dBContext, IDialogFacade dialog, ILogger<DialogViewModelBase> logger)
        : base(logger)
    {
        _db = dBContext;
        _dialog = dialog;

        // Fills the form list once with the initial SelectedReportType; later changes refill it
        // through OnSelectedReportTypeChanged.
        ReportFormList = _db.ReportForms.Where(x => x.ReportType.HasFlag(SelectedReportType)).ToList();
    }

    /// <summary>
    /// Returns true only when the database step succeeded and either no Windows task was requested
    /// or its registration succeeded. Database errors go to SaveError for the view, while
    /// registration errors are shown in a message box.
    /// </summary>
    public override bool SaveData(object owner)
    {
        ShowSaveError = false;
        bool DBsaved = false;
        bool taskRegSuccess = false;
        string error = string.Empty;
        bool isEditing = false;
        try
        {
            // A positive Id marks a row loaded from this context in Setup, so only new tasks get
            // the name check and are added.
            if(EditorTaskDefinition.Id > 0)
            {
                isEditing = true;
            }
            else
            {
                // check name
                TaskDefinition def = _db.Tasks.Where(x => x.Name == EditorTaskDefinition.Name)
                    .FirstOrDefault();
                // A duplicate name stops the save before anything is written; the check is an
                // exact match on Name.
                if(def != null)
                {
                    ShowSaveError = true;
                    SaveError = "The task titled '" + EditorTaskDefinition.Name + "' already exists. The name must be unique!";
                    return false;
                }

                // if no attributes chosen, use the default for this report form
                if (string.IsNullOrEmpty(EditorTaskDefinition.DisplayAttributes))
                {
                    EditorTaskDefinition.DisplayAttributes = EditorTaskDefinition.ReportForm.DisplayAttributes;
                }

                _db.Tasks.Add(EditorTaskDefinition);
            }

            // SaveChanges returns the number of rows written, so an unchanged edit yields 0; the
            // next check treats that as success for edits, e.g. reopening a task and saving
            // without changes still counts as saved.
            DBsaved = _db.SaveChanges() > 0;
            if (!DBsaved && isEditing)
            {
                DBsaved = isEditing; // if editing, return true if no changes were made
            }
            // The database is written before the task is registered, so a failed registration
            // leaves the saved row in place while SaveData returns false.
            if (EditorTaskDefinition.CreateWinTask)
            {
                if (EditorTaskDefinition.UserMode == TaskUserMode.RunWhetherUserIsLoggedOnOrNot)
                {
                    // Running without a logged-on user needs the account password, asked for here
                    // for RunAsUsername; closing the dialog without Save skips registration, which
                    // then counts as a failure.
                    CredentialDialogResultData data = _dialog.ShowCredentialDialog((Window)owner, EditorTaskDefinition.RunAsUsername);
                    if (data.DialogResult == DialogResult.Save)
                    {
                        try
                        {
                            TaskSchedulerHelper.CreateOrUpdateTask(EditorTaskDefinition, data.Password);
                            taskRegSuccess = true;
                        }
                        catch (Exception tex)
                        {
                            _log.LogError(tex, "CreateOrUpdateTask failed!");
                            error = tex.Message;
                        }
                    }
                }
                else
                {
                    try
                    {
                        TaskSchedulerHelper.CreateOrUpdateTask(EditorTaskDefinition);
                        taskRegSuccess = true;
                    }
                    catch (Exception tex)
                    {
                        _log.LogError(tex, "CreateOrUpdateTask failed!");
                        error = tex.Message;
                    }
                }
                // Reached both after a thrown exception and after a cancelled credential dialog;
                // in the latter case error stays empty.
                if (!taskRegSuccess)
                {
                    MessageBox.Show("Failed to register a task in Windows Task Scheduler." + Environment.NewLine +  "Error: " +  error, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Failed to save task!");
            ShowSaveError = true;
            SaveError = "Failed to save task: " + ex.Message;
        }
        // For a new task with CreateWinTask false, one row is added, SaveChanges returns 1,
        // DBsaved is true and the result is true whatever taskRegSuccess holds.
        return DBsaved && (taskRegSuccess || !EditorTaskDefinition.CreateWinTask);
    }

    /// <summary>
    /// A taskId of 0 or below starts a new task; a positive id loads that row and overlays schedule
    /// details read back from the Windows task of the same name.
    /// </summary>
    public void Setup(int taskId)
    {
        EditingExistingTask = taskId > 0;
        if (taskId > 0)
        {
            // load existing data
            EditorTaskDefinition = _db.Tasks.Where(x => x.Id == taskId).FirstOrDefault();
            EditorTaskDefinition.ScheduledTask = TaskSchedulerHelper.GetTaskByName(EditorTaskDefinition.Name);
            // Start date and interval are copied only when the Windows task exists and has exactly
            // one trigger, and the interval only for a daily trigger, so other schedules keep the
            // stored values.
            if (EditorTaskDefinition.ScheduledTask != null && EditorTaskDefinition.ScheduledTask.Definition.Triggers.Count == 1)
            {
                EditorTaskDefinition.StartDate = EditorTaskDefinition.ScheduledTask.Definition.Triggers[0].StartBoundary;
                if (EditorTaskDefinition.ScheduledTask.Definition.Triggers[0].TriggerType == Microsoft.Win32.TaskScheduler.TaskTriggerType.Daily)
                {
                    EditorTaskDefinition.DailyInterval = ((Microsoft.Win32.TaskScheduler.DailyTrigger)EditorTaskDefinition.ScheduledTask.Definition.Triggers[0]).DaysInterval;
                }
            }
        }
        else
        {
            //new instance
            EditorTaskDefinition = new TaskDefinition();
            // Falls back to ConnectionId 0 when no connection is marked as default.
            EditorTaskDefinition.ConnectionId = ConnectionList.Where(x => x.UseAsDefault).FirstOrDefault()?.Id ?? 0;
            // The definition must exist before this assignment, because a changed type runs
            // OnSelectedReportTypeChanged, which writes to EditorTaskDefinition.ReportForm.
            SelectedReportType = ReportTypes.USERS_TYPE_ID;
            // The type may already be USERS from the last use of this dialog, so the form is set here too.
            EditorTaskDefinition.ReportForm = ReportFormList.FirstOrDefault();
            EditorTaskDefinition.RunAsUsername = Environment.UserName;
            // The default name counts existing tasks: with 3 tasks stored it becomes "AD FS
            // Scheduled Task 4"; the name check in SaveData still rejects it if that name is
            // taken.
            EditorTaskDefinition.Name = "AD FS Scheduled Task " + (_db.Tasks.Count() + 1);
        }
    }

    /// <summary>
    /// Called by the setter generated for SelectedReportType after the value changes; it reselects
    /// the first form of the new type, or null when none matches.
    /// </summary>
    partial void OnSelectedReportTypeChanged(ReportTypes value)
    {
        ReportFormList = _db.ReportForms.Where(x => x.ReportType.HasFlag(SelectedReportType)).ToList();
        EditorTaskDefinition.ReportForm = ReportFormList.FirstOrDefault();
    }

    [RelayCommand]
    private void CustomizeReportFields(object owner)
    {
        if(EditorTaskDefinition != null && EditorTaskDefinition.ReportForm != null)
        {
            // Starts from the task's own field list, or from the form's defaults when it has none,
            // and keeps the result only on Save.
            CustomizeFieldsDialogResult result = _dialog.ShowCustomizeFieldsDialog((Window)owner, "Customize visible report fields", EditorTaskDefinition.ReportForm.ReportType, EditorTaskDefinition.DisplayAttributes ?? EditorTaskDefinition.ReportForm.DisplayAttributes);
            if (result.DialogResult == DialogResult.Save)
            {
                EditorTaskDefinition.DisplayAttributes = result.NewDisplayFields;
            }
        }
    }

    [RelayCommand]
    private void BrowseExportPath()
    {
        if (EditorTaskDefinition != null && EditorTaskDefinition.ReportForm != null)
        {
            // The WinForms folder picker opens at the current export path; cancelling leaves
            // ExportPath unchanged.
            using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = "Where to store export files",
                UseDescriptionForTitle = true,
                SelectedPath = EditorTaskDefinition.ExportPath,
                ShowNewFolderButton = true
            })
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    EditorTaskDefinition.ExportPath = dlg.SelectedPath;
                }
            }
        }
    }

    [RelayCommand]
    private void CustomizeEmailForm(object owner)
    {
        if (EditorTaskDefinition != null && EditorTaskDefinition.ReportForm != null)
        {
            // All four email values are replaced together on Save and otherwise left as they were.
            CustomizeEmailDialogResult result = _dialog.ShowCustomizeEmailDialog((Window)owner, "Customize email", EditorTaskDefinition.EmailTo, EditorTaskDefinition.EmailCC, EditorTaskDefinition.EmailSubject, EditorTaskDefinition.EmailBody);
            if (result.DialogResult == DialogResult.Save)
            {
                EditorTaskDefinition.EmailTo = result.EmailTo;
                EditorTaskDefinition.EmailCC = result.EmailCC;
                EditorTaskDefinition.EmailSubject = result.EmailSubject;
                EditorTaskDefinition.EmailBody = result.EmailBody;
            }
        }
    }
}
