/*
 * A modal Windows Forms dialog that creates a new report task or edits an existing one. The caller
 * sets ReportTypes and Connections, then calls Setup, passing an existing task to edit, before
 * showing the form. Setup fills the combo boxes and, when editing, loads the task's values into
 * the controls. Save runs ValidateData, turns the export and email combo indexes into numeric
 * format codes, builds a Task, and hands it to DBHelper.AddTask or DBHelper.EditTask. The email
 * cc, subject, body and the chosen display attributes have no control of their own, so private
 * fields hold them between Setup, the sub-dialogs and Save.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ADFastReporterLib;

using Microsoft.Win32;
#endregion

namespace ADFastReporter
{
  public class TaskForm : Form
  {
    #region Public properties
    /// <summary>
    /// Must be set before Setup. Setup and the category change handler both loop over it, and each
    /// entry pairs a report type with its list of report forms.
    /// </summary>
    public List<ReportTypeControls> ReportTypes { get; set; } 
    /// <summary>
    /// Must be set before Setup, which adds every entry to the connection combo box.
    /// </summary>
    public List<Connection> Connections { get; set; }
    #endregion

    #region Private fields
    /// <summary>
    /// Null means Save adds a new task with id -1. Otherwise Save edits the task with this task's
    /// id. Setup assigns it.
    /// </summary>
    private Task EditTask = null;
    /// <summary>
    /// This and the next two fields are set by ValidateData, and Save, the file name preview and
    /// the report configuration read them only after it returns true.
    /// </summary>
    private ReportForm selectedReportForm;
    private Connection selectedConnection;
    private ReportType selectedType;
    private string EmailTo = "";
    /// <summary>
    /// These three are filled only by Setup or by the customize email dialog, and Save passes them
    /// to the Task constructor as they are.
    /// </summary>
    private string EmailCC = "";
    private string EmailSubject = "";
    private string EmailMessage = "";

    /// <summary>
    /// Holds the field selection returned by TaskReportCustomizeForm. It is cleared whenever the
    /// report category changes, because the fields belong to the previous category.
    /// </summary>
    private string DisplayAttributes = "";
    #endregion

    #region Constructor
    public TaskForm()
    {
      InitializeComponent(); 
    }
    #endregion

    #region Event handlers

    #region Validate Data
    /// <summary>
    /// Checks category, then report form, then connection, in that order. It stops with a message
    /// at the first one that is missing. It returns true only when all three selections have been
    /// copied into the fields.
    /// </summary>
    private bool ValidateData()
    {
      if (reportCategoryComboBox.SelectedItem != null)
      {
        selectedType = (ReportType)reportCategoryComboBox.SelectedItem;
      }
      else
      {
        MessageBox.Show(@"Please select report category and report form!", @"Report category empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }

      selectedReportForm = null;
      if (reportFormComboBox.SelectedItem != null)
      {
        selectedReportForm = (ReportForm)reportFormComboBox.SelectedItem;
      }
      else
      {
        MessageBox.Show(@"Please select report form!", @"Report form empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }

      selectedConnection = null;
      if (connectionComboBox.SelectedItem != null)
      {
        selectedConnection = (Connection)connectionComboBox.SelectedItem;
      }
      else
      {
        MessageBox.Show(@"Please select a connection!", @"No connection selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return false;
      }
      return true;
    }
    #endregion

    private void saveButton_Click(object sender, EventArgs e)
    {
      try
      {
        // validate first
        if (!ValidateData())
        {
          return;
        }

        #region Export type

        // 0 means no export or no format chosen. The codes follow the order of the items added in
        // Setup, so picking "XLSX" (index 1) gives 20. Setup maps 10/20/30 back to the item text,
        // so both places must change together.
        int ExportFormat = 0;
        if (exportCheckBox.Checked && (exportFormatComboBox.SelectedItem != null))
        {
          switch (exportFormatComboBox.SelectedIndex)
          {
            case 0:
              // Export csv
              ExportFormat = 10;
              break;

            case 1:
              // Export xlsx
              ExportFormat = 20;
              break;

            case 2:
              // Export html
              ExportFormat = 30;
              break;

          }
        }
        #endregion

        #region Email type

        // Email codes work the same way. "CSV file attachment" is index 1 and gives 110, and 0
        // stays when email is off or no format is picked.
        int EmailFormat = 0;
        if (emailResultsCheckBox.Checked && (emailFormatComboBox.SelectedItem != null))
        {
          switch (emailFormatComboBox.SelectedIndex)
          {
            case 0:
              // Email in body
              EmailFormat = 100;
              break;

            case 1:
              // Email csv attachment
              EmailFormat = 110;
              break;
            case 2:
              // Email xlsx attachment
              EmailFormat = 120;
              break;

            case 3:
              // Email HTML attachment
              EmailFormat = 130;
              break;

          }
        }
        #endregion

        DBHelper helper = new DBHelper();
        // The same constructor arguments are used in both branches. Only the id differs: -1 for a
        // new task, the edited task's id otherwise.
        if (EditTask == null)
        {

          // create new task
          Task newTask = new Task(
            -1, 
            selectedReportForm._ID, 
            exportCheckBox.Checked, 
            ExportFormat, 
            emailResultsCheckBox.Checked, 
            EmailFormat, 
            emailToTextBox.Text,
            saveDbCheckBox.Checked, 
            selectedConnection._GUID,
            exportPathTextBox.Text, 
            EmailCC, EmailSubject, EmailMessage, 
            fileNameMaskTextBox.Text, 
            DisplayAttributes);
          
          helper.AddTask(newTask);
        }
        else
        {
          // Edit existing task

          Task changedTask = new Task(
            EditTask._ID, 
            selectedReportForm._ID,
            exportCheckBox.Checked, 
            ExportFormat,
            emailResultsCheckBox.Checked, 
            EmailFormat, 
            emailToTextBox.Text,
            saveDbCheckBox.Checked,
            selectedConnection._GUID,
            exportPathTextBox.Text, 
            EmailCC, EmailSubject, EmailMessage,
            fileNameMaskTextBox.Text, 
            DisplayAttributes);
          helper.EditTask(changedTask);
        }
        // Setting DialogResult closes the modal form. This line is reached only if the database
        // call did not throw.
        this.DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        // Any failure is logged and shown, and the form stays open with its values, so the user
        // can retry or cancel.
        ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Task form - save."), false);
      }
    }

    #region Setup

    /// <summary>
    /// Call this once before showing the form. The ordering below matters: the category selection
    /// triggers the form list refill, and that refill clears DisplayAttributes.
    /// </summary>
    public void Setup(Task editTask = null)
    {
      EditTask = editTask;

      #region Combo box data

      int ConnSelectIndex = 0;
      connectionComboBox.Items.Clear();
      foreach (Connection item in Connections)
      {
        // Items.Add returns the new item's index. If the task's connection GUID matches the third
        // connection, index 2 is selected. With no match, or for a new task, the first item is
        // selected.
        if (EditTask != null && item._GUID == editTask.ConnectionId)
        {
          ConnSelectIndex = connectionComboBox.Items.Add(item);
        }
        else
        {
          connectionComboBox.Items.Add(item);
        }
      }

      // Needs at least one connection, because index 0 cannot be selected in an empty combo box.
      connectionComboBox.SelectedIndex = ConnSelectIndex;

      int rteSelectIndex = 0;
      reportCategoryComboBox.Items.Clear();
      foreach (var item in ReportTypes)
      {
        if (EditTask != null && item.ReportType.TypeId == editTask.ReportTypeId)
        {
          rteSelectIndex = reportCategoryComboBox.Items.Add(item.ReportType);
        }
        else
        {
          reportCategoryComboBox.Items.Add(item.ReportType);
        }
      }
      // Clearing the items resets the selection, so this assignment raises SelectedIndexChanged.
      // That refills reportFormComboBox, which the report form selection below relies on.
      reportCategoryComboBox.SelectedIndex = rteSelectIndex; 

      // The item order here defines the index-to-code mapping used in saveButton_Click.
      exportFormatComboBox.Items.Clear();
      exportFormatComboBox.Items.Add("CSV");
      exportFormatComboBox.Items.Add("XLSX");
      exportFormatComboBox.Items.Add("HTML");

      emailFormatComboBox.Items.Clear();
      emailFormatComboBox.Items.Add("Plain email body text");
      emailFormatComboBox.Items.Add("CSV file attachment");
      emailFormatComboBox.Items.Add("XLSX file attachment");
      emailFormatComboBox.Items.Add("HTML file attachment");
      #endregion

      #region Form Data

      if (editTask != null)
      {
        // set id
        taskIDTextBox.Text = editTask._ID.ToString();

        // set report
        ReportForm RF = null;

        // Finds the report form inside the matching category's list. If nothing matches, RF stays
        // null and no report form is selected.
        foreach (var item in ReportTypes)
        {
          if (item.ReportType.TypeId == editTask.ReportTypeId)
          {
            foreach (ReportForm form in item.ReportList)
            {
              if (form._ID == editTask.ReportFormId)
              {
                RF = form;
                break;
              }
            }
            break;
          }
        }

        // report form
        reportFormComboBox.SelectedItem = RF;

        // save in db
        saveDbCheckBox.Checked = editTask.SaveInDB;

        #region Export set

        // save file
        exportCheckBox.Checked = editTask.ExportToFile;
        // Format, path and mask are restored only when the task exports. Otherwise those controls
        // keep their defaults.
        if (editTask.ExportToFile)
        {
          // get options
          switch (editTask.ExportFormat)
          {
            case 10:
              // SelectedItem finds the entry by equality, so these strings must match the items
              // added above exactly.
              exportFormatComboBox.SelectedItem = "CSV";
              break;

            case 20:
              exportFormatComboBox.SelectedItem = "XLSX";
              break;

            case 30:
              exportFormatComboBox.SelectedItem = "HTML";
              break;
          }

          // set path
          exportPathTextBox.Text = editTask.ExportPath;

          // get mask name
          fileNameMaskTextBox.Text = editTask.FileNameMask;
        }
        #endregion

        #region Email set

        emailResultsCheckBox.Checked = editTask.SendEmail;
        // The email settings are loaded only when the task sends email. An unknown format code
        // leaves no email format selected.
        if (editTask.SendEmail)
        {
          // get options
          switch (editTask.EmailFormat)
          {
            case 100:
              emailFormatComboBox.SelectedItem = "Plain email body text";
              break;

            case 110:
              emailFormatComboBox.SelectedItem = "CSV file attachment";
              break;

            case 120:
              emailFormatComboBox.SelectedItem = "XLSX file attachment";
              break;

            case 130:
              emailFormatComboBox.SelectedItem = "HTML file attachment";
              break;
          }

          // get email to, cc
          emailToTextBox.Text = editTask.EmailTo;
          EmailTo = editTask.EmailTo;
          EmailCC = editTask.EmailCC;
          EmailSubject = editTask.EmailSubject;
          EmailMessage = editTask.EmailBody;
        }
        #endregion

        // This has to come after the category was selected, because the category change handler
        // sets DisplayAttributes to empty.
        DisplayAttributes = editTask.DisplayAttributes;
      }
      #endregion
    }
    #endregion

    /// <summary>
    /// If report category changes fill in report form combobox with updated data
    /// </summary>
    private void reportCategoryComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Replaces the report form list with the forms of the chosen category and enables the combo
      // box. Selecting a category with no matching entry leaves the old list in place.
      if (reportCategoryComboBox.SelectedItem != null)
      {
        ReportType item = (ReportType)reportCategoryComboBox.SelectedItem;
        foreach (ReportTypeControls rtc in ReportTypes)
        {
          if (rtc.ReportType.TypeId == item.TypeId)
          {
            reportFormComboBox.Items.Clear();
            reportFormComboBox.Items.AddRange(rtc.ReportList.ToArray());

            reportFormComboBox.Enabled = true;
            break;
          }
        }

        // This runs even without a match, so any change of category drops the earlier field
        // selection.
        DisplayAttributes = string.Empty;
      }
    }

    /// <summary>
    /// Enable export box
    /// </summary>
    private void exportCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Unchecking only disables these controls and keeps their values. Save still writes the path
      // and mask, with export format 0.
      exportFormatComboBox.Enabled = exportCheckBox.Checked;
      exportPathTextBox.Enabled = exportCheckBox.Checked;

      fileNameMaskTextBox.Enabled = exportCheckBox.Checked;
      showFileExampleButton.Enabled = exportCheckBox.Checked;
    }

    /// <summary>
    /// Enable email box
    /// </summary>
    private void emailResultsCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      emailFormatComboBox.Enabled = emailResultsCheckBox.Checked;
      emailToTextBox.Enabled = emailResultsCheckBox.Checked;
      customEmailButton.Enabled = emailResultsCheckBox.Checked;

      // Puts in the default recipient only when email is being turned on and the box is empty, so
      // a typed address is never replaced.
      if(emailToTextBox.Enabled && string.IsNullOrEmpty(emailToTextBox.Text))
      {
        emailToTextBox.Text = Options.SMTPDefaultEmailRecipient;
      }
    }

    /// <summary>
    /// Show folder browser dialog
    /// </summary>
    private void exportPathButton_Click(object sender, EventArgs e)
    {
      using( FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog() )
      {
        // A cancelled dialog or a blank path leaves the current export path unchanged.
        if ( folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace( folderBrowserDialog.SelectedPath ) )
        {
            exportPathTextBox.Text = folderBrowserDialog.SelectedPath;
        }
      }
    }

    /// <summary>
    /// Show customize form
    /// </summary>
    private void customEmailButton_Click(object sender, EventArgs e)
    {
      try
      {
        // The dialog starts from the current recipients text and the stored cc, subject and body.
        // On OK all four are copied back, and the recipients are also written to the text box,
        // because Save reads recipients from there.
        using (EmailToAddress emailToAddress = new EmailToAddress())
        {
          // setup
          emailToAddress.Setup(emailToTextBox.Text, EmailCC, EmailSubject, EmailMessage, true);

          // show
          if (emailToAddress.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            EmailTo = emailToAddress.EmailTo;
            EmailCC = emailToAddress.EmailCC;
            EmailSubject = emailToAddress.EmailSubject;
            EmailMessage = emailToAddress.EmailMessage;

            emailToTextBox.Text = EmailTo;
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Task form - custom email."), false);
      }
    }

    #region Show File Example

    /// <summary>
    /// Shows, in fileNameExampleLabel, the file name that Task.GetFileName builds from the mask
    /// text and the selected report form and category names.
    /// </summary>
    private void showFileExampleButton_Click(object sender, EventArgs e)
    {
      // validate first
      if (!ValidateData())
      {
        // ValidateData must succeed first, because the preview needs the selected report form and
        // category names.
        return;
      }

      // show example
      fileNameExampleLabel.Text = ADFastReporterLib.Task.GetFileName(fileNameMaskTextBox.Text, selectedReportForm.Name, selectedType.Name);
    }

    #endregion

    #region Show customize report form

    /// <summary>
    /// Opens the field picker for the selected category's fields and pre-selects the current
    /// DisplayAttributes. Only OK replaces them, so cancelling keeps the earlier choice.
    /// </summary>
    private void configureReportButton_Click(object sender, EventArgs e)
    {
      try
      {
        // validate first
        if (!ValidateData())
        {
          return;
        }

        using (TaskReportCustomizeForm taskReportCustomizeForm = new TaskReportCustomizeForm())
        {

          // setup
          taskReportCustomizeForm.Setup(selectedReportForm.Name, selectedType.GetFields(), DisplayAttributes);

          // show
          if (taskReportCustomizeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            DisplayAttributes = taskReportCustomizeForm.SelectedFields;
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Task form - configure report."), false);
      }
    }

    #endregion

    #endregion

    #region Designer

    /// <summary>
    /// Container that owns the image list. Dispose releases it together with the form.
    /// </summary>
    private IContainer components = null;
    private Panel bottomPanel;
    private Button cancelButton;
    private Button saveButton;
    private TextBox taskIDTextBox;
    private Label idLabel;
    private Label reportFormLabel;
    private ComboBox reportFormComboBox;
    private CheckBox exportCheckBox;
    private ComboBox exportFormatComboBox;
    private CheckBox emailResultsCheckBox;
    private ComboBox emailFormatComboBox;
    private TextBox emailToTextBox;
    private Button customEmailButton;
    private Label label3;
    private Label emailFormatLabel;
    private Label emailToLabel;
    private ComboBox reportCategoryComboBox;
    private Label label1;
    private CheckBox saveDbCheckBox;
    private Label connLabel;
    private ComboBox connectionComboBox;
    private Label exportPathLabel;
    private TextBox exportPathTextBox;
    private Button exportPathButton;
    private ImageList imageList;
    private Label fileNameLabel;
    private TextBox fileNameMaskTextBox;
    private Label hintLabel;
    private Button showFileExampleButton;
    private Label fileNameExampleLabel;
    private Button configureReportButton;

    /// <summary>
    /// Disposes the designer container only on explicit disposal, then lets the base form release
    /// the controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls. The export and email controls start disabled until their
    /// check boxes enable them, and the report form combo box starts disabled until a category is
    /// chosen. The Cancel button returns DialogResult.Cancel without saving.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(TaskForm));
      this.bottomPanel = new Panel();
      this.cancelButton = new Button();
      this.saveButton = new Button();
      this.taskIDTextBox = new TextBox();
      this.idLabel = new Label();
      this.reportFormLabel = new Label();
      this.reportFormComboBox = new ComboBox();
      this.exportCheckBox = new CheckBox();
      this.exportFormatComboBox = new ComboBox();
      this.emailResultsCheckBox = new CheckBox();
      this.emailFormatComboBox = new ComboBox();
      this.emailToTextBox = new TextBox();
      this.customEmailButton = new Button();
      this.label3 = new Label();
      this.emailFormatLabel = new Label();
      this.emailToLabel = new Label();
      this.reportCategoryComboBox = new ComboBox();
      this.label1 = new Label();
      this.saveDbCheckBox = new CheckBox();
      this.connLabel = new Label();
      this.connectionComboBox = new ComboBox();
      this.exportPathLabel = new Label();
      this.exportPathTextBox = new TextBox();
      this.exportPathButton = new Button();
      this.imageList = new ImageList(this.components);
      this.fileNameLabel = new Label();
      this.fileNameMaskTextBox = new TextBox();
      this.hintLabel = new Label();
      this.showFileExampleButton = new Button();
      this.fileNameExampleLabel = new Label();
      this.configureReportButton = new Button();
      this.bottomPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // bottomPanel
      // 
      this.bottomPanel.Controls.Add(this.cancelButton);
      this.bottomPanel.Controls.Add(this.saveButton);
      this.bottomPanel.Dock = DockStyle.Bottom;
      this.bottomPanel.Location = new Point(0, 437);
      this.bottomPanel.Name = "bottomPanel";
      this.bottomPanel.Size = new Size(415, 43);
      this.bottomPanel.TabIndex = 0;
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.FlatStyle = FlatStyle.Flat;
      this.cancelButton.Location = new Point(330, 8);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new Size(75, 23);
      this.cancelButton.TabIndex = 1;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // saveButton
      // 
      this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.saveButton.FlatStyle = FlatStyle.Flat;
      this.saveButton.Location = new Point(245, 8);
      this.saveButton.Name = "saveButton";
      this.saveButton.Size = new Size(75, 23);
      this.saveButton.TabIndex = 0;
      this.saveButton.Text = "Save";
      this.saveButton.UseVisualStyleBackColor = true;
      this.saveButton.Click += new EventHandler(this.saveButton_Click);
      // 
      // taskIDTextBox
      // 
      this.taskIDTextBox.Location = new Point(99, 18);
      this.taskIDTextBox.Name = "taskIDTextBox";
      this.taskIDTextBox.ReadOnly = true;
      this.taskIDTextBox.Size = new Size(105, 20);
      this.taskIDTextBox.TabIndex = 1;
      // 
      // idLabel
      // 
      this.idLabel.AutoSize = true;
      this.idLabel.Location = new Point(12, 21);
      this.idLabel.Name = "idLabel";
      this.idLabel.Size = new Size(48, 13);
      this.idLabel.TabIndex = 2;
      this.idLabel.Text = "Task ID:";
      // 
      // reportFormLabel
      // 
      this.reportFormLabel.AutoSize = true;
      this.reportFormLabel.Location = new Point(12, 100);
      this.reportFormLabel.Name = "reportFormLabel";
      this.reportFormLabel.Size = new Size(65, 13);
      this.reportFormLabel.TabIndex = 3;
      this.reportFormLabel.Text = "Report form:";
      // 
      // reportFormComboBox
      // 
      this.reportFormComboBox.Enabled = false;
      this.reportFormComboBox.FormattingEnabled = true;
      this.reportFormComboBox.Location = new Point(99, 97);
      this.reportFormComboBox.Name = "reportFormComboBox";
      this.reportFormComboBox.Size = new Size(276, 21);
      this.reportFormComboBox.TabIndex = 4;
      // 
      // exportCheckBox
      // 
      this.exportCheckBox.AutoSize = true;
      this.exportCheckBox.Location = new Point(12, 150);
      this.exportCheckBox.Name = "exportCheckBox";
      this.exportCheckBox.Size = new Size(119, 17);
      this.exportCheckBox.TabIndex = 5;
      this.exportCheckBox.Text = "Export reports to file";
      this.exportCheckBox.UseVisualStyleBackColor = true;
      this.exportCheckBox.CheckedChanged += new EventHandler(this.exportCheckBox_CheckedChanged);
      // 
      // exportFormatComboBox
      // 
      this.exportFormatComboBox.Enabled = false;
      this.exportFormatComboBox.FormattingEnabled = true;
      this.exportFormatComboBox.Location = new Point(99, 198);
      this.exportFormatComboBox.Name = "exportFormatComboBox";
      this.exportFormatComboBox.Size = new Size(105, 21);
      this.exportFormatComboBox.TabIndex = 6;
      // 
      // emailResultsCheckBox
      // 
      this.emailResultsCheckBox.AutoSize = true;
      this.emailResultsCheckBox.Location = new Point(12, 312);
      this.emailResultsCheckBox.Name = "emailResultsCheckBox";
      this.emailResultsCheckBox.Size = new Size(130, 17);
      this.emailResultsCheckBox.TabIndex = 7;
      this.emailResultsCheckBox.Text = "Send reports via email";
      this.emailResultsCheckBox.UseVisualStyleBackColor = true;
      this.emailResultsCheckBox.CheckedChanged += new EventHandler(this.emailResultsCheckBox_CheckedChanged);
      // 
      // emailFormatComboBox
      // 
      this.emailFormatComboBox.Enabled = false;
      this.emailFormatComboBox.FormattingEnabled = true;
      this.emailFormatComboBox.Location = new Point(99, 335);
      this.emailFormatComboBox.Name = "emailFormatComboBox";
      this.emailFormatComboBox.Size = new Size(276, 21);
      this.emailFormatComboBox.TabIndex = 8;
      // 
      // emailToTextBox
      // 
      this.emailToTextBox.Enabled = false;
      this.emailToTextBox.Location = new Point(99, 362);
      this.emailToTextBox.Name = "emailToTextBox";
      this.emailToTextBox.Size = new Size(276, 20);
      this.emailToTextBox.TabIndex = 9;
      // 
      // customEmailButton
      // 
      this.customEmailButton.Enabled = false;
      this.customEmailButton.FlatStyle = FlatStyle.Flat;
      this.customEmailButton.Location = new Point(12, 388);
      this.customEmailButton.Name = "customEmailButton";
      this.customEmailButton.Size = new Size(117, 23);
      this.customEmailButton.TabIndex = 10;
      this.customEmailButton.Text = "Customize email form";
      this.customEmailButton.UseVisualStyleBackColor = true;
      this.customEmailButton.Click += new EventHandler(this.customEmailButton_Click);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new Point(12, 201);
      this.label3.Name = "label3";
      this.label3.Size = new Size(58, 13);
      this.label3.TabIndex = 11;
      this.label3.Text = "File format:";
      // 
      // emailFormatLabel
      // 
      this.emailFormatLabel.AutoSize = true;
      this.emailFormatLabel.Location = new Point(12, 338);
      this.emailFormatLabel.Name = "emailFormatLabel";
      this.emailFormatLabel.Size = new Size(67, 13);
      this.emailFormatLabel.TabIndex = 12;
      this.emailFormatLabel.Text = "Email format:";
      // 
      // emailToLabel
      // 
      this.emailToLabel.AutoSize = true;
      this.emailToLabel.Location = new Point(12, 365);
      this.emailToLabel.Name = "emailToLabel";
      this.emailToLabel.Size = new Size(83, 13);
      this.emailToLabel.TabIndex = 13;
      this.emailToLabel.Text = "Email recipients:";
      // 
      // reportCategoryComboBox
      // 
      this.reportCategoryComboBox.FormattingEnabled = true;
      this.reportCategoryComboBox.Location = new Point(99, 70);
      this.reportCategoryComboBox.Name = "reportCategoryComboBox";
      this.reportCategoryComboBox.Size = new Size(105, 21);
      this.reportCategoryComboBox.TabIndex = 15;
      this.reportCategoryComboBox.SelectedIndexChanged += new EventHandler(this.reportCategoryComboBox_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new Point(12, 73);
      this.label1.Name = "label1";
      this.label1.Size = new Size(86, 13);
      this.label1.TabIndex = 14;
      this.label1.Text = "Report category:";
      // 
      // saveDbCheckBox
      // 
      this.saveDbCheckBox.AutoSize = true;
      this.saveDbCheckBox.Location = new Point(12, 127);
      this.saveDbCheckBox.Name = "saveDbCheckBox";
      this.saveDbCheckBox.Size = new Size(139, 17);
      this.saveDbCheckBox.TabIndex = 16;
      this.saveDbCheckBox.Text = "Save report in database";
      this.saveDbCheckBox.UseVisualStyleBackColor = true;
      // 
      // connLabel
      // 
      this.connLabel.AutoSize = true;
      this.connLabel.Location = new Point(12, 47);
      this.connLabel.Name = "connLabel";
      this.connLabel.Size = new Size(64, 13);
      this.connLabel.TabIndex = 17;
      this.connLabel.Text = "Connection:";
      // 
      // connectionComboBox
      // 
      this.connectionComboBox.FormattingEnabled = true;
      this.connectionComboBox.Location = new Point(99, 44);
      this.connectionComboBox.Name = "connectionComboBox";
      this.connectionComboBox.Size = new Size(276, 21);
      this.connectionComboBox.TabIndex = 18;
      // 
      // exportPathLabel
      // 
      this.exportPathLabel.AutoSize = true;
      this.exportPathLabel.Location = new Point(12, 176);
      this.exportPathLabel.Name = "exportPathLabel";
      this.exportPathLabel.Size = new Size(64, 13);
      this.exportPathLabel.TabIndex = 20;
      this.exportPathLabel.Text = "Export path:";
      // 
      // exportPathTextBox
      // 
      this.exportPathTextBox.Enabled = false;
      this.exportPathTextBox.Location = new Point(99, 173);
      this.exportPathTextBox.Name = "exportPathTextBox";
      this.exportPathTextBox.Size = new Size(276, 20);
      this.exportPathTextBox.TabIndex = 19;
      // 
      // exportPathButton
      // 
      this.exportPathButton.FlatAppearance.BorderSize = 0;
      this.exportPathButton.FlatStyle = FlatStyle.Flat;
      this.exportPathButton.ImageIndex = 0;
      this.exportPathButton.ImageList = this.imageList;
      this.exportPathButton.Location = new Point(377, 171);
      this.exportPathButton.Name = "exportPathButton";
      this.exportPathButton.Size = new Size(34, 22);
      this.exportPathButton.TabIndex = 21;
      this.exportPathButton.UseVisualStyleBackColor = true;
      this.exportPathButton.Click += new EventHandler(this.exportPathButton_Click);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = Color.Transparent;
      this.imageList.Images.SetKeyName(0, "folder-11.png");
      this.imageList.Images.SetKeyName(1, "options_2.png");
      // 
      // fileNameLabel
      // 
      this.fileNameLabel.AutoSize = true;
      this.fileNameLabel.Location = new Point(12, 228);
      this.fileNameLabel.Name = "fileNameLabel";
      this.fileNameLabel.Size = new Size(83, 13);
      this.fileNameLabel.TabIndex = 22;
      this.fileNameLabel.Text = "File name mask:";
      // 
      // fileNameMaskTextBox
      // 
      this.fileNameMaskTextBox.Enabled = false;
      this.fileNameMaskTextBox.Location = new Point(99, 225);
      this.fileNameMaskTextBox.Name = "fileNameMaskTextBox";
      this.fileNameMaskTextBox.Size = new Size(276, 20);
      this.fileNameMaskTextBox.TabIndex = 23;
      // 
      // hintLabel
      // 
      this.hintLabel.Font = new Font("Microsoft Sans Serif", 7.5F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(186)));
      this.hintLabel.Location = new Point(15, 248);
      this.hintLabel.Name = "hintLabel";
      this.hintLabel.Size = new Size(360, 27);
      this.hintLabel.TabIndex = 24;
      this.hintLabel.Text = "Available variables - %REPORT_NAME%, %REPORT_CATEGORY%, %DATE%, %DATETIME%.";
      // 
      // showFileExampleButton
      // 
      this.showFileExampleButton.Enabled = false;
      this.showFileExampleButton.FlatStyle = FlatStyle.Flat;
      this.showFileExampleButton.Location = new Point(18, 279);
      this.showFileExampleButton.Name = "showFileExampleButton";
      this.showFileExampleButton.Size = new Size(133, 23);
      this.showFileExampleButton.TabIndex = 25;
      this.showFileExampleButton.Text = "Show file name example";
      this.showFileExampleButton.UseVisualStyleBackColor = true;
      this.showFileExampleButton.Click += new EventHandler(this.showFileExampleButton_Click);
      // 
      // fileNameExampleLabel
      // 
      this.fileNameExampleLabel.AutoSize = true;
      this.fileNameExampleLabel.Location = new Point(158, 284);
      this.fileNameExampleLabel.Name = "fileNameExampleLabel";
      this.fileNameExampleLabel.Size = new Size(0, 13);
      this.fileNameExampleLabel.TabIndex = 26;
      // 
      // configureReportButton
      // 
      this.configureReportButton.FlatAppearance.BorderSize = 0;
      this.configureReportButton.FlatStyle = FlatStyle.Flat;
      this.configureReportButton.ImageKey = "options_2.png";
      this.configureReportButton.ImageList = this.imageList;
      this.configureReportButton.Location = new Point(380, 96);
      this.configureReportButton.Name = "configureReportButton";
      this.configureReportButton.Size = new Size(30, 23);
      this.configureReportButton.TabIndex = 27;
      this.configureReportButton.UseVisualStyleBackColor = true;
      this.configureReportButton.Click += new EventHandler(this.configureReportButton_Click);
      // 
      // TaskForm
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new Size(415, 480);
      this.ControlBox = false;
      this.Controls.Add(this.configureReportButton);
      this.Controls.Add(this.fileNameExampleLabel);
      this.Controls.Add(this.showFileExampleButton);
      this.Controls.Add(this.hintLabel);
      this.Controls.Add(this.fileNameMaskTextBox);
      this.Controls.Add(this.fileNameLabel);
      this.Controls.Add(this.exportPathButton);
      this.Controls.Add(this.exportPathLabel);
      this.Controls.Add(this.exportPathTextBox);
      this.Controls.Add(this.connectionComboBox);
      this.Controls.Add(this.connLabel);
      this.Controls.Add(this.saveDbCheckBox);
      this.Controls.Add(this.reportCategoryComboBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.emailToLabel);
      this.Controls.Add(this.emailFormatLabel);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.customEmailButton);
      this.Controls.Add(this.emailToTextBox);
      this.Controls.Add(this.emailFormatComboBox);
      this.Controls.Add(this.emailResultsCheckBox);
      this.Controls.Add(this.exportFormatComboBox);
      this.Controls.Add(this.exportCheckBox);
      this.Controls.Add(this.reportFormComboBox);
      this.Controls.Add(this.reportFormLabel);
      this.Controls.Add(this.idLabel);
      this.Controls.Add(this.taskIDTextBox);
      this.Controls.Add(this.bottomPanel);
      this.Name = "TaskForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Task";
      this.bottomPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

  }
}
