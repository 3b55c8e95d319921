/*
 * Drives the report side of the main window. On load it initializes the report database helper,
 * reads options and saved connections, and registers eight ReportTypeControls bundles whose list
 * positions match the report tab indexes. It then starts an update check on a background thread,
 * which posts its result back to the UI thread. Most handlers act on the bundle at
 * reportTabControl.SelectedIndex, and tree selection, menu report items and the two tab controls
 * keep that index, selectedNode and SelectedLogNode in step. Running a report checks the
 * selection, connection, credentials and fields, hands them to GeneratorForm, and sends its result
 * to a new grid tab, a file export or an email. Result tabs carry export and email buttons whose
 * menus export the tab's grid through DoExportToFile, which returns 1, 0 or 2 for success, failure
 * or cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds the form's working state when it first loads: the database helper, options,
        /// connections and one ReportTypeControls bundle per report tab. Any exception, including
        /// the one raised when Init fails, lands in the catch, which logs it, shows an apology and
        /// sets Exit instead of letting the load fail. Steps after the point of failure are
        /// skipped, so reportTypes may be left partly filled or empty.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                this.Text = "AD FastReporter Free " + CurrentVersion + " by SyveRio.com";

                // dbHelper and reportTypes are created before Init runs, so both exist even when
                // Init fails and the catch runs.
                dbHelper = new DBHelper();
                reportTypes = new List<ReportTypeControls>();

                // Init reports failure by returning false; the ApplicationException turns that
                // into the shared error path in the catch.
                if (!dbHelper.Init(false))
                {
                    throw new ApplicationException("Cannot initialize database.");
                }

                AddStatus("Reports loaded from: " + dbHelper.DBLocationInfo);
                // NoReportLog and DNFormat are copied from Options once here and later passed to
                // each GeneratorForm in runButton_Click, so a run uses these copies rather than
                // reading Options again.
                NoReportLog = Options.NoReportLog;
                DNFormat = Options.DNFormat;
                // LoadConnections reads through dbHelper, so it has to come after a successful
                // Init.
                LoadConnections();

                // Each bundle ties a numeric report type id to one tab's tree, attribute lists,
                // labels, menu item, filter controls and panels, and each one gets
                // ReportItem_Click as its menu handler. The order of the Add calls fixes the index
                // used everywhere as reportTypes[reportTabControl.SelectedIndex]: ids 10 through
                // 80 land at indexes 0 through 7. ReportItem_Click hard-codes the same mapping, so
                // adding or reordering a tab means changing both.
                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(10,
                                                                            usersTreeView,
                                                                            usersAttrbListView,
                                                                            usersSelectedAttrbListView,
                                                                            fieldLdapNameLabel,
                                                                            fieldDescriptionLabel,
                                                                            usersToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            userFilterListBox,
                                                                            ReportItem_Click,
                                                                            userDescTextBox,
                                                                            filterManagerButton,
                                                                            removeFilterButton,
                                                                            userSetupPanel,
                                                                            userReportLogPanel)));

                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(20,
                                                                            pcTreeView,
                                                                            pcAttrbListView,
                                                                            pcSelectedAttrbListView,
                                                                            pcFieldLdapNameLabel,
                                                                            pcFieldDescriptionLabel,
                                                                            computersToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            pcFilterListBox,
                                                                            ReportItem_Click,
                                                                            pcDescTextBox,
                                                                            filterManagerPcButton,
                                                                            removePcFilterButton,
                                                                            pcSetupPanel,
                                                                            pcReportLogPanel)));

                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(30,
                                                                            groupsTreeView,
                                                                            groupsAttrbListView,
                                                                            groupsSelectedAttrbListView,
                                                                            groupsFieldLdapNameLabel,
                                                                            groupsFieldDescriptionLabel,
                                                                            groupsToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            groupsFilterListBox,
                                                                            ReportItem_Click,
                                                                            groupsDescTextBox,
                                                                            filterManagerGroupsButton,
                                                                            removeGroupFilterButton,
                                                                            groupSetupPanel,
                                                                            groupsReportLogPanel)));

                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(40,
                                                                            exTreeView,
                                                                            exAttrbListView,
                                                                            exSelectedAttrbListView,
                                                                            exFieldLdapNameLabel,
                                                                            exFieldDescriptionLabel,
                                                                            exchangeToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            exFilterListBox,
                                                                            ReportItem_Click,
                                                                            exDescTextBox,
                                                                            filterManagerExButton,
                                                                            removeExFilterButton,
                                                                            exSetupPanel,
                                                                            exReportLogPanel)));

                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(50,
                                                                            contactsTreeView,
                                                                            contactsAttrbListView,
                                                                            contactsSelectedAttrbListView,
                                                                            contactsFieldLdapNameLabel,
                                                                            contactsFieldDescriptionLabel,
                                                                            contactsToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            contactFilterListBox,
                                                                            ReportItem_Click,
                                                                            contactsDescTextBox,
                                                                            filterManagerContactsButton,
                                                                            removeContactFilterButton,
                                                                            contactsSetupPanel,
                                                                            contactsReportLogPanel)));

                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(60,
                                                                            printerTreeView,
                                                                            printersAttrbListView,
                                                                            printersSelectedAttrbListView,
                                                                            printersFieldLdapNameLabel,
                                                                            printersFieldDescriptionLabel,
                                                                            printersToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            printerFilterListBox,
                                                                            ReportItem_Click,
                                                                            printersDescTextBox,
                                                                            filterManagerPrintersButton,
                                                                            removePrinterFilterButton,
                                                                            printerSetupPanel,
                                                                            printersReportLogPanel)));

                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(70,
                                                                            gpoTreeView,
                                                                            gpoAttrbListView,
                                                                            gpoSelectedAttrbListView,
                                                                            gpoFieldLdapNameLabel,
                                                                            gpoFieldDescriptionLabel,
                                                                            groupPolicyObjectsToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            gpoFilterListBox,
                                                                            ReportItem_Click,
                                                                            gpoDescTextBox,
                                                                            filterManagerGPOButton,
                                                                            removeGpoFilterButton,
                                                                            gpoSetupPanel,
                                                                            gpoReportLogPanel)));

                // Last bundle, id 80 at index 7. A tab registered after it would get index 8 and
                // would need a matching case in ReportItem_Click.
                reportTypes.Add(new ReportTypeControls(new ReportTypeParams(80,
                                                                            ouTreeView,
                                                                            ouAttrbListView,
                                                                            ouSelectedAttrbListView,
                                                                            ouFieldLdapNameLabel,
                                                                            ouFieldDescriptionLabel,
                                                                            organizationalUnitsToolStripMenuItem,
                                                                            mainMenuStrip,
                                                                            ouFilterListBox,
                                                                            ReportItem_Click,
                                                                            ouDescTextBox,
                                                                            filterManagerOUButton,
                                                                            removeOUFilterButton,
                                                                            ouSetupPanel,
                                                                            ouReportLogPanel)));

                AddStatus("Ready");
                // Preselects the first report form of the visible tab, which is the first child of
                // the first top-level node. Setting SelectedNode raises the tree's AfterSelect
                // event. If the tree has no nodes or the first group has no children, the Nodes[0]
                // lookup throws and the catch treats it as a load error.
                reportTypes[reportTabControl.SelectedIndex].TypeParams.ReportView.SelectedNode = reportTypes[reportTabControl.SelectedIndex].TypeParams.ReportView.Nodes[0].Nodes[0];
                // selectedNode has to be non-null from here on, because
                // reportTabControl_SelectedIndexChanged only refreshes it when it is already set.
                selectedNode = reportTypes[reportTabControl.SelectedIndex].TypeParams.ReportView.SelectedNode;
                // The update check comes last, after the UI is ready, and it does not hold up the
                // load.
                CheckForUpdates();
            }
            catch (Exception ex)
            {
                // The logger returns the exception that is then shown to the user.
                Exception message = ExceptionHelperLog.Log(ex, "Main form load error.");
                ExceptionHelperDisplay.DisplaySorry(message, true);
                Exit = true;
            }
        }

        /// <summary>
        /// Runs the update check on a new thread. IsBackground means the thread does not keep the
        /// process alive if the form closes while the check is still running.
        /// </summary>
        private void CheckForUpdates()
        {
            Thread thread = new Thread(CheckForUpdatesStartup);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Entry point of the update thread. GetVersionUpdates runs here, off the UI thread, so the
        /// form stays responsive while it works.
        /// </summary>
        private void CheckForUpdatesStartup()
        {
            // A null result means there is nothing to show, and the menu item stays hidden. A
            // failed check is only logged: on this thread it would end the program.
            try
            {
                NewVersionInfo versionInfo = GetVersionUpdates();
                if (versionInfo != null)
                {
                    ShowUpdateToolStrip(versionInfo);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Update check at startup.");
            }
        }

        /// <summary>
        /// Called from the update thread, so it moves itself onto the UI thread. BeginInvoke queues
        /// the same call and returns at once without waiting. The queued call then sees
        /// InvokeRequired false and changes the menu items directly, which avoids touching the
        /// controls from the worker thread.
        /// </summary>
        private void ShowUpdateToolStrip(NewVersionInfo versionInfo)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => {
                    ShowUpdateToolStrip(versionInfo);
                }));
                return;
            }
            newVersionAvailableToolStripMenuItem.Visible = true;
            versionToolStripMenuItem.Text = "Version " + versionInfo.Version;
            // The whole NewVersionInfo object is kept in the menu item's Tag, so a later handler
            // can read it back from the item.
            versionToolStripMenuItem.Tag = versionInfo;
        }

        /// <summary>
        /// Rebuilds the connection combo box from the database. The last connection flagged
        /// UseAsDefault wins, because defIndex is overwritten on each match. With no default, a
        /// lone connection is selected; otherwise nothing is. Example: A, B (default), C (default)
        /// selects C at index 2, while A and B with no default select nothing.
        /// </summary>
        private void LoadConnections()
        {
            connections = dbHelper.ReadConnections();
            int defIndex = -1;
            // Clearing first lets this run again after the connection manager closes without
            // duplicating entries.
            connectionComboBox.Items.Clear();
            foreach (Connection conn in connections)
            {
                // Items.Add returns the new item's index, which equals its position in connections
                // because the box was just cleared.
                int index = connectionComboBox.Items.Add(conn);
                if (conn.UseAsDefault)
                {
                    defIndex = index;
                }
            }
            if (defIndex > -1)
            {
                connectionComboBox.SelectedIndex = defIndex;
            }
            else
            {
                if (connections.Count == 1)
                {
                    connectionComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Appends a timestamped line to the status list. DateTime.Now.ToString uses the current
        /// culture's date and time format, and lines are only ever added here, never removed.
        /// </summary>
        private void AddStatus(string message)
        {
            statusListView.Items.Add(DateTime.Now.ToString() + " : " + message);
        }

        /// <summary>
        /// Opens the connection manager modally and reloads the connections after it closes,
        /// whatever the dialog result, so added or edited connections and new defaults show up at
        /// once. The using block disposes the dialog after LoadConnections returns.
        /// </summary>
        private void manageConnButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (ConnectionManagerForm mgr = new ConnectionManagerForm())
                {
                    mgr.ShowDialog();
                    this.LoadConnections();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Cannot create ConnectionManagerForm."), false);
            }
        }

        /// <summary>
        /// Keeps the side tab control on the same index as the report tabs. selectedNode is
        /// refreshed from the new tab's tree only when it is already non-null, so it stays null
        /// until a node has been chosen. The refreshed value can itself be null if the new tab's
        /// tree has no selection.
        /// </summary>
        private void reportTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                sideTabControl.SelectedIndex = reportTabControl.SelectedIndex;

                if (selectedNode != null)
                {
                    selectedNode = reportTypes[reportTabControl.SelectedIndex].TypeParams.ReportView.SelectedNode;                    
                }                
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - report tab index changed."), false);
            }
        }

        /// <summary>
        /// Mirror of the handler above. The inequality check stops the two handlers from setting
        /// each other's index again once they already agree.
        /// </summary>
        private void sideTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reportTabControl.SelectedIndex != sideTabControl.SelectedIndex)
            {
                reportTabControl.SelectedIndex = sideTabControl.SelectedIndex;
            }
        }

        /// <summary>
        /// Runs the selected report after a chain of guards, checked in order. A report form must
        /// be chosen, a connection must be selected (otherwise the method returns silently), a
        /// password is gathered if needed, the connection must pass CheckConnection, and the
        /// current tab must have selected fields. Only then does GeneratorForm run, and it reports
        /// back how the result should be delivered.
        /// </summary>
        private void runButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedReport == null)
                {
                    MessageBox.Show("No report form selected. Please select desired report form!", "No report form", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (selectedConnection == null)
                {
                    return;
                }

                // A password prompt appears only for explicit credentials that lack a password:
                // the connection does not use the current user, does not save the password, holds
                // no password yet, and has a user name. Example: Username set, SavePass false,
                // Password empty brings up the prompt. An empty Username skips the prompt and the
                // connection is tried as it is.
                if (!selectedConnection.UseCurrentUser && !selectedConnection.SavePass && string.IsNullOrEmpty(selectedConnection.Password)
                    && !string.IsNullOrEmpty(selectedConnection.Username)
                    )
                {
                    using (PasswordForm pf = new PasswordForm())
                    {
                        pf.UserName = selectedConnection.Username;

                        if (pf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // The typed password is stored on the Connection object, so later runs
                            // with the same object skip the prompt because Password is no longer
                            // empty.
                            selectedConnection.Password = pf.Password;
                        }
                        else
                        {
                            // Cancelling the prompt stops the run and leaves Password empty, so
                            // the next run asks again.
                            MessageBox.Show("No password provided for AD connection user - " + selectedConnection.Username + ".\nReport canceled.", "No password", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                }

                if (!selectedConnection.CheckConnection())
                {
                    MessageBox.Show("Could not connect to the domain using connection '" + selectedConnection.Name + "'.\nCheck connection settings and try again.", "Connection failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Fields are taken from the bundle of the tab shown at the moment Run is clicked.
                List<ReportField> selectedFields = reportTypes[reportTabControl.SelectedIndex].GetSelectedFields();

                if (selectedFields == null || selectedFields.Count == 0)
                {
                    MessageBox.Show("No fields selected! Please add fields to selected field list.", "No fields selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // GeneratorForm receives its inputs through public fields before ShowDialog. After
                // an OK it exposes errors, the stopwatch sw, ResultAction, resultItems,
                // ExportFormat and ReportLogNotes.
                using (GeneratorForm gen = new GeneratorForm())
                {
                    gen.selectedReport = selectedReport;
                    gen.selectedFields = selectedFields;
                    gen.conn = selectedConnection;
                    gen.NoReportLog = NoReportLog;
                    gen.DNFormat = DNFormat;
                    if (gen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // An OK result can still carry errors. They are checked first, so a failed
                        // run neither logs a success status nor increments the log count.
                        if (!string.IsNullOrEmpty(gen.errors))
                        {
                            MessageBox.Show("Report failed with error : \n" + gen.errors, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        // Elapsed.Hours, Minutes and Seconds are components, not totals. A
                        // 75-second run prints "0 h 1 m 15 s", and a run longer than a day shows
                        // only the hours beyond the full days.
                        AddStatus(string.Format("Report was created successfully. Execution time {0} h {1} m {2} s", gen.sw.Elapsed.Hours, gen.sw.Elapsed.Minutes, gen.sw.Elapsed.Seconds));

                        // ResultAction 1 shows a grid tab, 2 exports to a file and 3 sends an
                        // email; 0 or any other value skips delivery but still counts the run
                        // below. An empty result with a delivery action returns here, so
                        // IncLogCount is not called for it.
                        if (gen.ResultAction > 0 && gen.resultItems.Count == 0)
                        {
                            MessageBox.Show("No records found.", "No records", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        switch (gen.ResultAction)
                        {
                            case 1:
                                ShowResults(gen.resultItems, gen.selectedFields, selectedReport.Name, gen.ReportLogNotes);
                                break;
                            case 2:
                                // DoExportToFile returns 1 on success, 0 on failure and 2 when the
                                // save dialog is cancelled. A 2 falls through both branches, so a
                                // cancel is silent.
                                int exportToFile = DoExportToFile(gen.ExportFormat, null, gen.resultItems, gen.selectedFields);
                                if (exportToFile == 1)
                                {
                                    AddStatus("Report exported successfully.");
                                }
                                else if (exportToFile == 0)
                                {
                                    MessageBox.Show("Export unsuccessful. Please, contact support@syverio.com.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                break;
                            case 3:
                                if (Options.HaveValidEmailSettings())
                                {
                                    // The format "BODY" puts the report text in the message body;
                                    // every other format is sent as an attachment through
                                    // EmailAsAttachment.
                                    if (gen.ExportFormat == "BODY")
                                    {
                                        string reportText = this.GetReportAsText(null, gen.resultItems, gen.selectedFields);
                                        if (!string.IsNullOrEmpty(reportText))
                                        {
                                            this.SendEmail(reportText, null, null);
                                        }
                                        else
                                        {
                                            MessageBox.Show("Could not create message text for this report!", "Nothing to email", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                    }
                                    else
                                    {
                                        this.EmailAsAttachment(gen.ExportFormat, gen.resultItems, gen.selectedFields);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("No valid email settings found. Please check all settings in Tools/Options/Email.", "Invalid email settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                break;
                        }

                        // Reached after every OK run not stopped by errors or an empty result,
                        // whichever action ran, including an export or email that failed.
                        // ReloadReportForm runs only when selectedNode is set, and it uses the
                        // node kept from the last tree selection.
                        selectedReport.IncLogCount();
                        if (selectedNode != null)
                        {
                            reportTypes[reportTabControl.SelectedIndex].ReloadReportForm(selectedNode);
                        }
                    }
                    else
                    {
                        // A cancelled run only adds a status line; the log count is not
                        // incremented.
                        AddStatus("'" + selectedReport.Name + "' was canceled by the user.");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - generate report error."), false);
            }
        }
               
        /// <summary>
        /// Adds a result tab showing either resultItems laid out by selectedFields or, when
        /// dataSource is given, that table as it is. The tab holds a 50-pixel top panel with notes,
        /// report name, record count and Export and Email buttons, plus a grid filling the rest.
        /// Failures are logged and shown in an error message, not rethrown.
        /// </summary>
        private void ShowResults(List<ReportRecord> resultItems, List<ReportField> selectedFields, string reportName, string notes, DataTable dataSource = null)
        {
            try
            {
                Int32 resCount = 0;
                // With dataSource present the count comes from its rows, and resultItems is not
                // read on that path.
                if (dataSource != null)
                {
                    resCount = dataSource.Rows.Count;
                }
                else
                {
                    resCount = resultItems.Count;
                }
                TabPage resultPage = new TabPage();
                // Example: reportName "Users" with 42 rows gives the tab text "Users(42)", with no
                // space before the bracket.
                resultPage.Text = reportName + "(" + resCount + ")";
                resultPage.BackColor = SystemColors.Control;
                resultPage.Margin = new Padding(0, 0, 0, 0);
                // IndexOfKey returns -1 when the key is missing, which leaves the tab without an
                // icon.
                resultPage.ImageIndex = smallImageList.Images.IndexOfKey(reportTypes[reportTabControl.SelectedIndex].GetIconKey());

                Panel resultPanel = new Panel();
                resultPanel.Parent = resultPage;
                resultPanel.BackColor = SystemColors.Control;
                resultPanel.Margin = new Padding(0, 0, 0, 0);
                resultPanel.Dock = DockStyle.Top;
                resultPanel.Size = new Size(100, 50);

                TextBox notesTextBox = new TextBox();
                notesTextBox.ReadOnly = true;
                notesTextBox.Parent = resultPanel;
                notesTextBox.Location = new Point(300, 10);
                notesTextBox.Size = new Size(500, 36);
                notesTextBox.ScrollBars = ScrollBars.Vertical;
                notesTextBox.Multiline = true;
                notesTextBox.Text = notes;
                Label resReportName = new Label();
                resReportName.Parent = resultPanel;
                resReportName.Text = "Results for report \"" + reportName + "\"";
                resReportName.AutoSize = true;
                resReportName.Location = new Point(19, 10);
                Label resReportTotalCount = new Label();
                resReportTotalCount.Parent = resultPanel;
                resReportTotalCount.Text = "Total record count: " + resCount;
                resReportTotalCount.AutoSize = true;
                resReportTotalCount.Location = new Point(19, 25);
                Button resReportExport = new Button()
                {
                    Parent = resultPanel,
                    Text = "Export",
                    ImageList = mainImageList,
                    Location = new Point(100, 10),
                };
                // Both buttons also have a context menu, which opens on right-click; their click
                // handlers open the same shared menus below the button on left-click.
                resReportExport.Click += new EventHandler(ExportButton_Click);
                resReportExport.AutoSize = true;
                resReportExport.Anchor = AnchorStyles.Right;
                resReportExport.FlatStyle = FlatStyle.Flat;
                resReportExport.TextImageRelation = TextImageRelation.ImageBeforeText;
                resReportExport.ImageKey = "arrow_down.ico";
                resReportExport.ContextMenuStrip = gridExportContextMenuStrip;
                resReportExport.Size = new Size(80, 36);

                Button resReportSend = new Button()
                {
                    Parent = resultPanel,
                    Text = "Email results",
                    ImageList = mainImageList,
                    Location = new Point(10, 10),
                };
                resReportSend.Click += new EventHandler(SendButton_Click);
                resReportSend.AutoSize = true;
                resReportSend.Anchor = AnchorStyles.Right;
                resReportSend.FlatStyle = FlatStyle.Flat;
                resReportSend.TextImageRelation = TextImageRelation.ImageBeforeText;
                resReportSend.ImageKey = "new_mail.png";
                resReportSend.ContextMenuStrip = gridEmailContextMenuStrip;
                resReportSend.Size = new Size(80, 36);

                DataGridView resultGrid = new DataGridView();
                // DoubleBuffered is a protected property of Control, so it is set through
                // reflection. This cuts flicker when the grid scrolls or repaints.
                typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(resultGrid, true, null);
                resultGrid.Parent = resultPage;
                resultGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
                resultGrid.BackgroundColor = Color.White;
                resultGrid.AllowUserToAddRows = false;
                resultGrid.AllowUserToDeleteRows = false;
                resultGrid.AllowUserToOrderColumns = true;
                resultGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                resultGrid.ReadOnly = true;
                resultGrid.Dock = DockStyle.Fill;                
                // Docking is laid out in reverse z-order. Bringing the Fill grid to the front
                // docks it after the Top panel, so it takes only the space below the panel instead
                // of sliding under it.
                resultGrid.BringToFront();

                // Without dataSource a DataTable is built with one column per selected field. Each
                // column is named by the field's _ID, captioned with its DisplayName, and typed
                // DateTime or int when ReportField says so, otherwise string.
                if (dataSource == null)
                {
                    DataTable tempDt = new DataTable();
                    foreach (ReportField item in selectedFields)
                    {
                        Type dcType = typeof(string);
                        if (ReportField.IsDateTime(item.DataType))
                        {
                            dcType = typeof(DateTime);
                        }
                        else if (ReportField.IsInt(item.DataType))
                        {
                            dcType = typeof(int);
                        }
                        // Column names are the _ID strings, so two fields with the same _ID would
                        // make Columns.Add throw a duplicate-name error.
                        tempDt.Columns.Add(new DataColumn(item._ID.ToString(), dcType) { Caption = item.DisplayName });
                    }

                    foreach (ReportRecord reportRec in resultItems)
                    {
                        DataRow tempDr = tempDt.NewRow();
                        // Each record's FieldItems keys are matched to column names by their
                        // string form. Keys with no matching column are ignored, and columns with
                        // no matching key stay DBNull. Empty values are stored as DBNull, which
                        // the typed DateTime and int columns accept where an empty string would
                        // not convert.
                        foreach (var item in reportRec.FieldItems)
                        {
                            string colName = item.Key.ToString();
                            if (tempDt.Columns.Contains(colName))
                            {
                                if (string.IsNullOrEmpty(item.Value.ToString()))
                                {
                                    tempDr[colName] = DBNull.Value;
                                }
                                else
                                {
                                    tempDr[colName] = item.Value;
                                }
                            }
                        }
                        tempDt.Rows.Add(tempDr);
                    }
                    resultGrid.DataSource = tempDt;
                    resultGrid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(ResultGrid_DataBindingComplete);
                }
                else
                {
                    resultGrid.DataSource = dataSource;
                }

                // Tab 0 is always kept; once more than ten tabs exist, the oldest result tab at
                // index 1 is removed. The control therefore holds at most eleven tabs: the first
                // page plus ten results. Example: with 11 tabs one is removed, leaving 10, and the
                // new result brings it back to 11.
                if (mainTabControl.TabCount > 10)
                {
                    mainTabControl.TabPages.RemoveAt(1);
                }
                mainTabControl.TabPages.Add(resultPage);
                // Selecting the new tab brings the result into view at once.
                mainTabControl.SelectedTab = resultPage;
            }
            catch (Exception ex)
            {
                Exception message = ExceptionHelperLog.Log(ex, "Unable to load report.");
                ExceptionHelperDisplay.Display(message, "Something went wrong. Unable to load report." + Environment.NewLine +
                    "Please, try again and if problem repeats then contact with support@syverio.com.", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the email menu just below the button. The point (0, Height) is the button's
        /// bottom-left corner in client coordinates, and it is converted to screen coordinates for
        /// Show.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            Button emailButton = (Button)sender;
            Point pt1 = new Point(0, emailButton.Height);
            pt1 = emailButton.PointToScreen(pt1);
            gridEmailContextMenuStrip.Show(pt1);
        }

        private void ResultGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            DataGridViewCellStyle dataGridViewStyle = new DataGridViewCellStyle()
            {
                Alignment = DataGridViewContentAlignment.TopLeft,
                WrapMode = DataGridViewTriState.True
            };

            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.HeaderText = ((DataTable)grid.DataSource).Columns[column.Name].Caption;
                column.DefaultCellStyle = dataGridViewStyle;
            }

        }

        /// <summary>
        /// Handles a selection in a report tree. SelectedLogNode is cleared on every selection and
        /// set again only when the node's Tag is a ReportLog, so it points to a log node only while
        /// one is selected. A report form node (its parent's Tag is a string) becomes selectedNode,
        /// and the tab's filters, displayed fields and description are then refreshed from
        /// selectedReport.
        /// </summary>
        private void reportTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node != null)
                {
                    SelectedLogNode = null;
                    if (e.Node.Tag != null && e.Node.Parent != null && e.Node.Parent.Tag is String) //subcategory
                    {
                        selectedNode = e.Node;
                        if (lastReportTabIndex != reportTabControl.SelectedIndex)
                        {
                            // LoadFields is skipped when the last field load was for this same
                            // tab, so the attribute list is not reloaded on every selection within
                            // one tab.
                            reportTypes[reportTabControl.SelectedIndex].LoadFields();
                            lastReportTabIndex = reportTabControl.SelectedIndex;
                        }
                        reportTypes[reportTabControl.SelectedIndex].ShowFilters(selectedReport);
                        reportTypes[reportTabControl.SelectedIndex].LoadDisplayFieldState(selectedReport.DisplayAttributes);
                        reportTypes[reportTabControl.SelectedIndex].LoadDescription(selectedReport);
                    }

                    if (e.Node.Tag != null && e.Node.Parent != null && e.Node.Tag is ReportLog)
                    {
                        SelectedLogNode = e.Node;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - report tree view after select."), false);
            }
        }

        /// <summary>
        /// Handles a report item in a menu. The item's Tag carries the report type id and the
        /// report form id. The type id picks the tab by the same mapping used when the bundles were
        /// registered, 10 to index 0 through 80 to index 7, and an unknown id leaves the tab as it
        /// is. A non-null node Tag that is not a ReportForm makes the cast throw, which the catch
        /// reports.
        /// </summary>
        private void ReportItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    ReportTypeControls.ReportItemClickParams info = (ReportTypeControls.ReportItemClickParams)((ToolStripMenuItem)sender).Tag;
                    switch (info.ReportTypeId)
                    {
                        case 10:
                            reportTabControl.SelectedIndex = 0;
                            break;
                        case 20:
                            reportTabControl.SelectedIndex = 1;
                            break;
                        case 30:
                            reportTabControl.SelectedIndex = 2;
                            break;
                        case 40:
                            reportTabControl.SelectedIndex = 3;
                            break;
                        case 50:
                            reportTabControl.SelectedIndex = 4;
                            break;
                        case 60:
                            reportTabControl.SelectedIndex = 5;
                            break;
                        case 70:
                            reportTabControl.SelectedIndex = 6;
                            break;
                        case 80:
                            reportTabControl.SelectedIndex = 7;
                            break;
                    }
                    // The report forms are the children of the top-level group nodes. The loop
                    // stops at the first node whose ReportForm id matches, and no selection change
                    // happens when none matches.
                    foreach (TreeNode node in reportTypes[reportTabControl.SelectedIndex].TypeParams.ReportView.Nodes.Cast<TreeNode>().SelectMany(group => group.Nodes.Cast<TreeNode>()))
                    {
                        if (node.Tag != null && ((ReportForm)node.Tag)._ID == info.ReportFormId)
                        {
                            // Setting SelectedNode raises the tree's AfterSelect event for the
                            // matched node.
                            reportTypes[reportTabControl.SelectedIndex].TypeParams.ReportView.SelectedNode = node;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - report item click."), false);
            }
        }

        /// <summary>
        /// The add and remove buttons both act on the current tab's bundle and selectedReport.
        /// </summary>
        private void addFieldToDisplayButton_Click(object sender, EventArgs e)
        {
            reportTypes[reportTabControl.SelectedIndex].AddFieldToDisplay(selectedReport);
        }

        private void removeFieldToDisplayButton_Click(object sender, EventArgs e)
        {
            reportTypes[reportTabControl.SelectedIndex].RemoveFieldToDisplay(selectedReport);
        }

        /// <summary>
        /// Shows details of the chosen attribute through the current tab's bundle, passing the
        /// sender list view on unchanged.
        /// </summary>
        private void usersAttrbListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            reportTypes[reportTabControl.SelectedIndex].DisplaySelectedFieldInfo(sender);
        }

        /// <summary>
        /// Expanding a report form node (one whose parent's Tag is a string) loads its report log
        /// entries through the current tab's bundle; other nodes are ignored.
        /// </summary>
        private void usersTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Tag != null && e.Node.Parent != null && e.Node.Parent.Tag is String) //subcategory
                {
                    reportTypes[reportTabControl.SelectedIndex].LoadReportLog(e.Node, 17);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - tree view after expand."), false);
            }
        }

        /// <summary>
        /// Same placement as SendButton_Click, but for the export menu.
        /// </summary>
        private void ExportButton_Click(object sender, EventArgs e)
        {
            Button exportButton = (Button)sender;
            Point pt1 = new Point(0, exportButton.Height);
            pt1 = exportButton.PointToScreen(pt1);
            gridExportContextMenuStrip.Show(pt1);
        }

        /// <summary>
        /// Exports the grid on the selected result tab in the format held by the clicked menu
        /// item's Tag. The loop keeps the last DataGridView among the tab's direct controls, and
        /// tabs built by ShowResults hold exactly one. A tab with no grid, or a grid with no rows,
        /// stops with a message.
        /// </summary>
        private void exportContextMenuStrip_ItemClicked(Object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                DataGridView reportDGV = null;

                foreach (DataGridView item in mainTabControl.SelectedTab.Controls.OfType<DataGridView>())
                {
                    reportDGV = item;
                }

                if (reportDGV == null)
                {
                    MessageBox.Show("Could not find anything to export!", "No results", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                if (reportDGV.RowCount < 1)
                {
                    MessageBox.Show("There are no results to be exported!", "No results", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                string exportFormat = (string)e.ClickedItem.Tag;

                // Passing the grid sends DoExportToFile down the ReportExportForm path with the
                // grid's DataTable. A return of 2 means the save dialog was cancelled and nothing
                // is reported.
                int exportToFile = DoExportToFile(exportFormat, reportDGV);
                if (exportToFile == 1)
                {
                    AddStatus("Report exported successfully.");
                }
                else if (exportToFile == 0)
                {
                    MessageBox.Show("Export unsuccessful. Please, contact support@syverio.com.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - export item clicked."), false);
            }
        }

        /// <summary>
        /// Asks for a file name, then exports by one of three paths and returns 1 for success, 0
        /// for failure or 2 for cancel. With a grid, ReportExportForm exports the grid's DataTable.
        /// With neither grid nor records, ReportExportForm exports the report log behind
        /// SelectedLogNode. With records only, the CSV, Excel or HTML exporter writes headers and
        /// rows built here.
        /// </summary>
        private int DoExportToFile(string format, DataGridView reportDGV = null, List<ReportRecord> records = null, List<ReportField> reportFields = null)
        {
            string fileName = "";
            using (SaveFileDialog sf = new SaveFileDialog())
            {
                // Only "CSV", "EXCEL" and "HTML" set a filter, and the comparisons are
                // case-sensitive; any other format leaves the dialog unfiltered.
                if (format.Equals("CSV"))
                {
                    sf.Filter = "CSV Files (*.csv)|*.csv";
                }
                if (format.Equals("EXCEL"))
                {
                    sf.Filter = "Excel Files (*.xlsx)|*.xlsx";
                }
                if (format.Equals("HTML"))
                {
                    sf.Filter = "HTML Files (*.html,*.htm)|*.html;*.htm";
                }

                sf.FileName = string.Empty;

                if (sf.ShowDialog() == DialogResult.OK)
                {
                    fileName = sf.FileName;
                }
            }

            // An empty file name means the dialog was not accepted, and the method returns 2.
            if (fileName != "")
            {
                List<string> headers = new List<string>();
                List<List<Object>> rows = new List<List<Object>>();

                // headers follow reportFields order, and each row takes its values in that same
                // order, so the columns line up. Example: fields Name and Mail with two records
                // give two rows of two values each. These lists are used only on the direct
                // exporter path below.
                if (records != null)
                {
                    foreach (ReportField item in reportFields)
                    {
                        headers.Add(item.DisplayName);
                    }
                    foreach (ReportRecord record in records)
                    {
                        List<Object> values = new List<Object>();
                        foreach (ReportField rf in reportFields)
                        {
                            values.Add(record.FieldItems[rf._ID]);
                        }
                        rows.Add(values);
                    }
                }

                AddStatus("Exporting report to " + format + " file in " + fileName);
                int exportRes = -1;

                // The export form path is taken whenever a grid is given, even if records are
                // passed too.
                if (records == null || reportDGV != null)
                {
                    using (ReportExportForm export = new ReportExportForm())
                    {

                        if (reportDGV == null)
                        {
                            // The log id comes from SelectedLogNode's Tag. A null SelectedLogNode
                            // throws here, and the exception reaches the caller because this
                            // method has no try block.
                            export.Setup(format, ((ReportLog)SelectedLogNode.Tag)._ID, fileName, reportTypes[reportTabControl.SelectedIndex].ReportType.FieldsList, null);
                        }
                        else
                        {
                            // With a grid, the log id argument is -1 and the grid's DataTable is
                            // passed in its place.
                            export.Setup(format, -1, fileName, reportTypes[reportTabControl.SelectedIndex].ReportType.FieldsList, (DataTable)reportDGV.DataSource);
                        }

                        // The export form signals success by closing with OK; any other result
                        // counts as a failure.
                        if (export.ShowDialog() == DialogResult.OK)
                        {
                            exportRes = 1;
                        }
                        else
                        {
                            exportRes = 0;
                        }
                    }
                }
                else
                {
                    // A format other than the three leaves exportRes at -1, so the method falls
                    // through and returns 0.
                    if (format.Equals("CSV"))
                    {
                        exportRes = new ReportCSVExporter(headers, rows, fileName).Export() ? 1 : 0;
                    }
                    if (format.Equals("EXCEL"))
                    {
                        exportRes = new ReportExcelExporter(headers, rows, fileName).Export() ? 1 : 0;
                    }
                    if (format.Equals("HTML"))
                    {
                        exportRes = new ReportHTMLExporter(headers, rows, fileName).Export() ? 1 : 0;
                    }
                }

                if (exportRes != -1)
                {
                    return exportRes;
                }
            }
            else
            {
                return 2; //cancel
            }

            // Reached only when a file name was chosen but no path set exportRes.
            return 0;

        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutForm about = new AboutForm())
            {
                about.ShowDialog();
            }
        }

        /// <summary>
        /// The field filter boxes pass their text to the current tab's bundle, which filters the
        /// available or the selected attribute list.
        /// </summary>
        private void userFieldFiltertextBox_TextChanged(object sender, EventArgs e)
        {
            reportTypes[reportTabControl.SelectedIndex].FilterFields(((TextBox)(sender)).Text);
        }

        private void userSelectedFieldFiltertextBox_TextChanged(object sender, EventArgs e)
        {
            reportTypes[reportTabControl.SelectedIndex].FilterSelectedFields(((TextBox)sender).Text);
        }

        /// <summary>
        /// Clears the placeholder text on focus. The match is exact, so any text the user has typed
        /// stays.
        /// </summary>
        private void userFieldFiltertextBox_Enter(object sender, EventArgs e)
        {
            if (((TextBox)(sender)).Text == "-- Type here to filter --")
            {
                ((TextBox)(sender)).Text = "";
            }
        }

        /// <summary>
        /// Ctrl+A selects every item in the list view by setting Selected on each one.
        /// </summary>
        private void usersAttrbListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Control)
            {
                foreach (var item in ((ListView)sender).Items)
                {
                    ((ListViewItem)item).Selected = true;
                }
            }
        }
    }
}
