/*
 * Drives the program's dialogs and main window from inside the test process. Each test builds a
 * form, sets the public members its callers set, and shows it modally through Show. It then steers
 * the form either with a callback run from the form's Shown event or with a Windows Forms timer
 * that finds the dialog a handler opens. Private controls, fields and handlers are reached by name
 * through Find, Field and Call, so renaming them on the forms breaks these tests at run time, not
 * at compile time. Rows and connections a test adds to the database are removed in finally blocks,
 * and changed environment variables are restored there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ADFastReporter;
using Xunit;

namespace ADFastReporterLib.Tests
{
    /// <summary>
    /// The Windows Forms program's dialogs, driven through the members their callers use, and the
    /// main window's handlers around them. The directory tests use the Samba AD DC that
    /// scripts/ad-dc.sh provisions and seeds (server from ADFR_LDAP_SERVER, default 127.0.0.1).
    /// </summary>
    [Collection("Lib database")]
    public class DialogTests
    {
        /// <summary>
        /// The directory server for every test here that runs a report, browses containers or looks
        /// up memberships.
        /// </summary>
        private static readonly string Server = Environment.GetEnvironmentVariable("ADFR_LDAP_SERVER") ?? "127.0.0.1";
        /// <summary>
        /// The class belongs to the "Lib database" collection, so it shares that fixture's database
        /// and runs one test at a time alongside LibDatabaseTests.
        /// </summary>
        private readonly DBHelper db = new DBHelper();

        private static Connection DirectoryConnection()
        {
            // A fresh GUID per call keeps each connection's id distinct; this one binds with
            // explicit credentials.
            return new Connection(Guid.NewGuid().ToString(), "Directory", Server, false, "Administrator@ADFR.TEST", "Passw0rd!Adm1n", false, false, false, "", "");
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested child controls too; it throws IndexOutOfRangeException when no
            // control has that name and InvalidCastException when the type differs.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static T Field<T>(object owner, string name)
        {
            // Reads a private instance field declared on the object's runtime type; a wrong name
            // makes GetField return null and the call throw NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static object Call(object owner, string name, params object[] args)
        {
            // Invokes a private instance method by name; exceptions thrown inside it arrive
            // wrapped in TargetInvocationException, and an overloaded name makes GetMethod throw
            // AmbiguousMatchException.
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// Shows the dialog modally, runs drive once it is shown and returns its result.
        /// </summary>
        private static DialogResult Show(Form form, Action drive = null)
        {
            // Subscribing before ShowDialog matters: Shown fires once the modal loop is running,
            // so drive can click controls that close the dialog. With no drive, ShowDialog returns
            // only when the form closes itself.
            form.Shown += (sender, e) => drive?.Invoke();
            return form.ShowDialog();
        }

        [Fact]
        public void TheGeneratorRunsTheReportAgainstTheDirectoryAndStopsAtProOnlyFilters()
        {
            // A static option, set for the whole process and not reset here.
            Options.OpenInTableView = true;
            ReportType users = new ReportType(10);
            ReportField account = users.GetFieldByName("sAMAccountName");
            ReportField disabled = users.GetFieldById(994);
            // The first Pro-only field of the user type; the second run's only filter is on it.
            ReportField proOnly = users.FieldsList.First(f => f.ProOnly);
            ReportForm proForm = new ReportForm(0, "Pro filter", 10, "")
            {
                Filters = new List<ReportFilter> { new ReportFilter(0, 0, proOnly._ID, new FilterOperations(FilterOperations.Operations.IsEmpty), "", null, proOnly) }
            };

            // Runs the generator twice: once on the built-in All users report, then on the
            // one-filter form built above.
            foreach (ReportForm report in new[] { users.LoadReports().Single(r => r.Name == "All users"), proForm })
            {
                using (GeneratorForm gen = new GeneratorForm())
                {
                    gen.selectedReport = report;
                    gen.selectedFields = new List<ReportField> { account, disabled };
                    gen.conn = DirectoryConnection();
                    gen.NoReportLog = true;
                    gen.DNFormat = Options.DN_CN_CONT;
                    // Both runs are expected to close the dialog with OK; the outcome is told
                    // apart by errors and ResultAction.
                    Assert.Equal(DialogResult.OK, Show(gen));
                    if (report == proForm)
                    {
                        // A Pro-only filter ends the run with a message naming the Pro edition,
                        // and ResultAction stays 0.
                        Assert.Contains("AD FastReporter Pro", gen.errors);
                        Assert.Equal(0, gen.ResultAction);
                    }
                    else
                    {
                        // Success means errors is null or empty, and its text is printed if not.
                        Assert.True(string.IsNullOrEmpty(gen.errors), gen.errors);
                        Assert.Equal(1, gen.ResultAction);
                        // The seed disables carol, not alice; Mono hands userAccountControl over as text.
                        Assert.Equal(new object[] { false, true }, new[] { "alice", "carol" }.Select(n => gen.resultItems.Single(r => Convert.ToString(r.FieldItems[account._ID]) == n).FieldItems[disabled._ID]));
                    }
                }
            }
        }

        [Fact]
        public void InheritedGroupsOfAGroupKeepTheParentsAnEarlierObjectReachedThroughAnotherGroup()
        {
            // Domain Admins and Enterprise Admins share their parents, Administrators among them.
            const string domainAdmins = "CN=Domain Admins,CN=Users,DC=adfr,DC=test", enterpriseAdmins = "CN=Enterprise Admins,CN=Users,DC=adfr,DC=test";
            Generator generator = new Generator(DirectoryConnection(), null, null, true, Options.DN_CN_CONT);
            // GetInheritedMemberships is called directly, so the private domainControllerName is
            // set to the test server by reflection first.
            typeof(Generator).GetField("domainControllerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(generator, Server);
            List<string> both = new List<string>(), enterpriseOnly = new List<string>();
            // Domain Admins goes first, so Enterprise Admins is walked after their shared parents
            // are already in the list.
            foreach (string group in new[] { domainAdmins, enterpriseAdmins })
                Call(generator, "GetInheritedMemberships", both, group, 0, "", false);
            // The same walk for Enterprise Admins alone gives the expected set.
            Call(generator, "GetInheritedMemberships", enterpriseOnly, enterpriseAdmins, 0, "", false);

            Assert.Contains(both, group => group.StartsWith("CN=Administrators,", StringComparison.OrdinalIgnoreCase));
            // Because the two groups share their parents, the combined list must equal the
            // Enterprise Admins list once sorted; a missing or repeated entry fails this.
            Assert.Equal(both.OrderBy(group => group), enterpriseOnly.OrderBy(group => group));
        }

        [Fact]
        public void ASavedRunIsLoadedAndExportedAsCsvExcelAndHtmlAndATableAsCsv()
        {
            ReportType users = new ReportType(10);
            ReportForm allUsers = users.LoadReports().Single(r => r.Name == "All users");
            ReportRecord record = new ReportRecord(false, null);
            record.FieldItems.Add(1180, "Alice Smith");
            DBHelper.SaveReportLog(allUsers._ID, "conn", allUsers.Name, new List<ReportRecord> { record }, "", new HashSet<int>());
            // The highest log id of the All users form is the run just saved, since tests in this
            // collection run one after another.
            int logId = db.LoadReportLogs(allUsers._ID).Max(l => l._ID);
            // A unique temp folder per run, deleted in the finally block along with the log.
            string folder = Path.Combine(Path.GetTempPath(), "adfr-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                DataTable data;
                using (LoadReportLogForm load = new LoadReportLogForm())
                {
                    // Setup takes only the log id; the dialog is expected to close with OK and
                    // leave the items in Data.
                    load.Setup(logId);
                    Assert.Equal(DialogResult.OK, Show(load));
                    data = load.Data;
                }
                // Items come back keyed by the field id as text, so field 1180 is column "1180".
                Assert.Equal("Alice Smith", data.Rows[0]["1180"]);

                // Each pair holds the format name Setup takes and the extension of the output
                // file.
                foreach (string[] format in new[] { new[] { "CSV", "csv" }, new[] { "EXCEL", "xlsx" }, new[] { "HTML", "html" } })
                {
                    string file = Path.Combine(folder, "run." + format[1]);
                    using (ReportExportForm export = new ReportExportForm())
                    {
                        export.Setup(format[0], logId, file, users.FieldsList);
                        Assert.Equal(DialogResult.OK, Show(export));
                    }
                    // CSV and Excel are checked only for a non-empty file; the format name labels
                    // a failure.
                    Assert.True(new FileInfo(file).Length > 0, format[0]);
                }
                // The HTML output is read back because it holds the value as readable text.
                Assert.Contains("Alice Smith", File.ReadAllText(Path.Combine(folder, "run.html")));

                string table = Path.Combine(folder, "table.csv");
                using (ReportExportForm export = new ReportExportForm())
                {
                    // A log id of -1 together with a DataTable exports that table rather than a
                    // saved log.
                    export.Setup("CSV", -1, table, users.FieldsList, data);
                    Assert.Equal(DialogResult.OK, Show(export));
                }
                // The CSV output quotes the value, so the cell appears with its double quotes.
                Assert.Contains("\"Alice Smith\"", File.ReadAllText(table));
            }
            finally
            {
                // Removes the log row and the folder whether or not the exports succeeded.
                db.DeleteReportLog(logId);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheContainerBrowserWalksTheDirectoryTree()
        {
            using (SelectContainer select = new SelectContainer())
            {
                select.Setup(DirectoryConnection());
                DialogResult result = Show(select, () =>
                {
                    TreeView tree = Find<TreeView>(select, "containerTreeView");
                    // Each level is expanded before its children are searched: the first root
                    // node, then Staff under it, then Sales under Staff.
                    tree.Nodes[0].Expand();
                    TreeNode staff = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Staff");
                    staff.Expand();
                    tree.SelectedNode = staff.Nodes.Cast<TreeNode>().Single(n => n.Text == "Sales");
                    Find<Button>(select, "okButton").PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                // SelectedContainer is the full DN of the chosen node, while CommonName is just
                // its label.
                Assert.Equal("OU=Sales,OU=Staff,DC=adfr,DC=test", select.SelectedContainer);
                Assert.Equal("Sales", select.CommonName);
            }
        }

        [Fact]
        public void DetectionFindsTheServerOfTheLogonDomain()
        {
            string before = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
            // Setting the logon-domain variable to the server's address lets the test predict the
            // server detection reports.
            Environment.SetEnvironmentVariable("USERDNSDOMAIN", Server);
            try
            {
                using (ConnectionDetectForm detect = new ConnectionDetectForm())
                {
                    Assert.Equal(DialogResult.OK, Show(detect));
                    Assert.False(detect.userCurrentDomain);
                    Assert.Equal(Server, detect.serverName);
                }
            }
            finally
            {
                // Putting back null removes the variable again when it was unset before.
                Environment.SetEnvironmentVariable("USERDNSDOMAIN", before);
            }
        }

        [Fact]
        public void PickersReturnTheUsersChoice()
        {
            using (PasswordForm password = new PasswordForm())
            {
                // The user name is set before showing; only the password is typed in.
                password.UserName = "Administrator@ADFR.TEST";
                Assert.Equal(DialogResult.OK, Show(password, () =>
                {
                    Find<TextBox>(password, "passwordTextBox").Text = "secret";
                    Find<Button>(password, "okButton").PerformClick();
                }));
                Assert.Equal("secret", password.Password);
            }

            using (FilterSelectDNForm select = new FilterSelectDNForm())
            {
                // Filled as FilterManagerForm.SearchFinished fills it.
                foreach (string cn in new[] { "Alice Smith", "Bob Jones" })
                {
                    // Rows.Add() appends an empty row, which is then the last one and has its
                    // three cells filled by column name.
                    select.selectDataGridView.Rows.Add();
                    DataGridViewRow row = select.selectDataGridView.Rows[select.selectDataGridView.RowCount - 1];
                    row.Cells["DN"].Value = "CN=" + cn + ",OU=Staff,DC=adfr,DC=test";
                    row.Cells["CN"].Value = cn;
                    row.Cells["DESC"].Value = "";
                }
                Assert.Equal(DialogResult.OK, Show(select, () =>
                {
                    // Making a cell in row 1 current picks Bob Jones; OK returns that row's DN and
                    // CN.
                    select.selectDataGridView.CurrentCell = select.selectDataGridView.Rows[1].Cells["CN"];
                    Find<Button>(select, "okButton").PerformClick();
                }));
                Assert.Equal("CN=Bob Jones,OU=Staff,DC=adfr,DC=test", select.SelectedDN);
                Assert.Equal("Bob Jones", select.SelectedCN);
            }

            List<ReportField> fields = new ReportType(10).FieldsList.Take(4).ToList();
            using (TaskReportCustomizeForm customize = new TaskReportCustomizeForm())
            {
                // The third argument is the saved choice as comma-separated field ids, here the
                // third field, then the first.
                customize.Setup("All users", fields, fields[2]._ID + "," + fields[0]._ID);
                Assert.Equal(DialogResult.OK, Show(customize, () =>
                {
                    CheckedListBox list = Find<CheckedListBox>(customize, "fieldsCheckedListBox");
                    // Saved fields are listed first in their saved order, then the rest in field
                    // order: fields[2], fields[0], then fields[1], fields[3].
                    Assert.Equal(new object[] { fields[2], fields[0], fields[1], fields[3] }, list.Items.Cast<object>());
                    // Item 1 is fields[0], now unchecked; item 3 is fields[3], now checked. The
                    // checked items in list order are fields[2] and fields[3], the string expected
                    // below.
                    list.SetItemChecked(1, false);
                    list.SetItemChecked(3, true);
                    Find<Button>(customize, "okButton").PerformClick();
                }));
                Assert.Equal(fields[2]._ID + "," + fields[3]._ID, customize.SelectedFields);
            }
        }

        [Fact]
        public void ReportsMenuFiltersAndNewReportFormsWorkInTheMainWindow()
        {
            ReportType users = new ReportType(10);
            ReportField name = users.GetFieldByName("name");
            // A custom user form showing only name, with one filter, so the filter list has
            // exactly one entry to remove.
            int customId = (int)db.AddReportForm(new ReportForm(0, "Dialog test form", 10, "") { DisplayAttributes = name._ID.ToString() });
            db.SaveReportFilter(new List<ReportFilter> { new ReportFilter(0, customId, name._ID, new FilterOperations(FilterOperations.Operations.StartsWith), "A", null, name) });
            string connectionId = Guid.NewGuid().ToString();
            // A unique id lets the finally block delete exactly this connection.
            db.AddConnection(new Connection(connectionId, "Dialog test", Server, true, "", "", false, false, false, "", ""));
            // A GUID in the name makes the created form findable for cleanup.
            string newName = "Dialog test group form " + Guid.NewGuid().ToString("N");
            try
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // Lets the shown window process its pending messages before its private state
                    // is read.
                    Application.DoEvents();
                    List<ReportTypeControls> reportTypes = Field<List<ReportTypeControls>>(form, "reportTypes");
                    TreeView tree = Field<TreeView>(form, "usersTreeView");
                    ToolStripMenuItem usersMenu = Field<ToolStripMenuItem>(form, "usersToolStripMenuItem");
                    int menuItems = usersMenu.DropDownItems.Count;

                    // A report picked from the Reports menu is selected in its tree; reloading
                    // the forms keeps one menu item per form.
                    usersMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Dialog test form").PerformClick();
                    // Clicking the menu item selects the matching tree node, whose Tag is the
                    // ReportForm.
                    Assert.Equal(customId, ((ReportForm)tree.SelectedNode.Tag)._ID);
                    Call(reportTypes[0], "LoadReportForms", false);
                    // Reloading the forms must replace the menu items rather than add to them, so
                    // the count is unchanged.
                    Assert.Equal(menuItems, usersMenu.DropDownItems.Count);

                    // Remove filter deletes the filter selected in the list.
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Single(n => ((ReportForm)n.Tag)._ID == customId);
                    ListBox filters = Field<ListBox>(form, "userFilterListBox");
                    filters.SelectedIndex = 0;
                    Field<Button>(form, "removeFilterButton").PerformClick();
                    Assert.Empty(filters.Items);
                    // The removal reaches the database too: a fresh reload of the form has no
                    // filters.
                    Assert.Empty(users.ReloadReportForm(customId).Filters);

                    // New report form (a Pro-only menu, its handler called directly): the new
                    // form's category tab opens.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (sender, e) =>
                    {
                        ReportFormManagerForm manager = Application.OpenForms.OfType<ReportFormManagerForm>().FirstOrDefault();
                        if (manager != null)
                        {
                            // Stopping first keeps later ticks from filling and saving the form a
                            // second time.
                            timer.Stop();
                            // Category index 2 is expected to show up as tab 2 and in
                            // reportTypes[2].
                            Find<ComboBox>(manager, "categoryComboBox").SelectedIndex = 2;
                            Find<TextBox>(manager, "nameTextBox").Text = newName;
                            Find<Button>(manager, "saveButton").PerformClick();
                        }
                    };
                    timer.Start();
                    Call(form, "newReportFormToolStripMenuItem_Click", form, EventArgs.Empty);
                    timer.Dispose();
                    Assert.Equal(2, Field<TabControl>(form, "reportTabControl").SelectedIndex);
                    Assert.Contains(reportTypes[2].ReportList, r => r.Name == newName);
                }
            }
            finally
            {
                db.DeleteReportForm(customId);
                // Any form saved under the unique name in report type 30 is deleted, along with
                // the custom form and the connection.
                foreach (ReportForm report in new ReportType(30).LoadReports().Where(r => r.Name == newName))
                    db.DeleteReportForm(report._ID);
                db.DeleteConnection(connectionId);
            }
        }

        [Fact]
        public void TheTaskManagerListsEditsThroughTheTaskFormAndDeletesTasks()
        {
            ReportForm allUsers = new ReportType(10).LoadReports().Single(r => r.Name == "All users");
            string connectionId = Guid.NewGuid().ToString();
            db.AddConnection(new Connection(connectionId, "Task test", Server, true, "", "", false, false, false, "", ""));
            // A task on the All users report that uses the saved connection, so the list can show
            // both names.
            db.AddTask(new Task(-1, allUsers._ID, true, 10, false, 100, "", false, connectionId, Path.GetTempPath(), "", "", "", "%REPORT_NAME%", ""));
            // The highest task id is the one just added.
            int taskId = db.ReadTasks().Max(t => t._ID);
            try
            {
                using (MainForm main = new MainForm())
                using (TaskManagerForm manager = new TaskManagerForm())
                {
                    main.Show();
                    Application.DoEvents();
                    // With these lists set, LoadTasks fills each row with the report name and
                    // connection name, as checked below.
                    manager.ReportTypesList = Field<List<ReportTypeControls>>(main, "reportTypes");
                    manager.Connections = db.ReadConnections();
                    manager.LoadTasks();
                    ListView tasks = Find<ListView>(manager, "tasksListView");
                    ListViewItem item = tasks.Items.Cast<ListViewItem>().Single(i => ((Task)i.Tag)._ID == taskId);
                    Assert.Equal(new[] { "All users", "Task test" }, new[] { item.SubItems[0].Text, item.SubItems[1].Text });

                    // Edit opens the task form; saving it there with HTML export reloads the list.
                    // Delete then asks first; the answer Yes deletes the task.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (sender, e) =>
                    {
                        Form open = Application.OpenForms.Cast<Form>().LastOrDefault();
                        if (open is TaskForm)
                        {
                            Field<ComboBox>(open, "exportFormatComboBox").SelectedIndex = 2;
                            Field<Button>(open, "saveButton").PerformClick();
                        }
                        else if (open != null && open != manager && open != main)
                        {
                            open.DialogResult = DialogResult.Yes;
                        }
                    };
                    timer.Start();
                    // The clicks block while their dialogs are open, so the database check right
                    // after Edit already sees the saved format.
                    Show(manager, () =>
                    {
                        tasks.Items.Cast<ListViewItem>().Single(i => ((Task)i.Tag)._ID == taskId).Selected = true;
                        Find<Button>(manager, "editButton").PerformClick();
                        // Export format index 2 is stored as 30.
                        Assert.Equal(30, db.GetTaskById(taskId).ExportFormat);
                        tasks.Items.Cast<ListViewItem>().Single(i => ((Task)i.Tag)._ID == taskId).Selected = true;
                        Find<Button>(manager, "deleteButton").PerformClick();
                        // Closing the manager ends Show; the deletion is then checked in the
                        // database and in the list.
                        manager.Close();
                    });
                    timer.Dispose();
                    Assert.Null(db.GetTaskById(taskId));
                    Assert.DoesNotContain(tasks.Items.Cast<ListViewItem>(), i => ((Task)i.Tag)._ID == taskId);
                }
            }
            finally
            {
                // Deleting again covers a failure before the test's own delete ran.
                db.DeleteTask(taskId);
                db.DeleteConnection(connectionId);
            }
        }

        [Fact]
        public void TheUpdateCheckAsksTheServerTheSettingNamesAndSurvivesAMalformedAnswer()
        {
            // Binding port 0 makes the OS pick a free port; the listener is stopped so
            // HttpListener can take that port right after.
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string answer = "version=99.0.0.0;changelog=One<br>Two";
            // Serves every request with the current value of answer, which the lambda captures, so
            // changing answer later changes the next reply.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { } // stopped
            }) { IsBackground = true }.Start();
            string before = Environment.GetEnvironmentVariable("ADFR_UPDATE_SERVER");
            // Points the update check at the local listener for the duration of the test.
            Environment.SetEnvironmentVariable("ADFR_UPDATE_SERVER", "http://127.0.0.1:" + port + "/");
            try
            {
                using (MainForm form = new MainForm())
                {
                    // The returned object's type is not named here, so its Version and Changelog
                    // properties are read by reflection.
                    object newVersion = Call(form, "GetVersionUpdates");
                    Assert.Equal("99.0.0.0", newVersion.GetType().GetProperty("Version").GetValue(newVersion));
                    // A <br> in the changelog comes back as a line break, so "One<br>Two" reads
                    // "One", NewLine, "Two".
                    Assert.Equal("One" + Environment.NewLine + "Two", newVersion.GetType().GetProperty("Changelog").GetValue(newVersion));

                    answer = "version=not a version";
                    // No assertion follows: the test passes if the malformed version does not
                    // escape as an exception.
                    Call(form, "CheckForUpdatesStartup");
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADFR_UPDATE_SERVER", before);
                // Stopping the listener makes GetContext throw HttpListenerException, which ends
                // the server thread.
                listener.Stop();
            }
        }

        [Fact]
        public void DateFiltersTakeNoValueOnlyForOperationsThatNeedNone()
        {
            using (FilterManagerForm form = new FilterManagerForm())
            {
                foreach (FilterOperations.Operations op in new[] { FilterOperations.Operations.Today, FilterOperations.Operations.Yesterday, FilterOperations.Operations.ThisMonth, FilterOperations.Operations.IsBeforeToday })
                    Assert.Empty((Control[])Call(form, "CreateDateFilter", op, null));
                foreach (FilterOperations.Operations op in new[] { FilterOperations.Operations.Greater, FilterOperations.Operations.Less, FilterOperations.Operations.Between, FilterOperations.Operations.InLast })
                    Assert.NotEmpty((Control[])Call(form, "CreateDateFilter", op, null));
            }
        }
    }
}
