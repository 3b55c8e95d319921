/*
 * Edits or creates an Active Directory connection record in a modal dialog: the load handler fills
 * the fields from editConnection when one is given, the property getters read and check the
 * fields, GetConnection turns them into a Connection, and Save writes it through DBHelper before
 * closing with OK. The Test button gathers the credentials on the UI thread and checks them on a
 * BackgroundWorker, keeping the buttons disabled until the result comes back. The domain
 * controller grid is filled on demand from the domain named by the form's current values, and its
 * ticked rows are joined into the DomainControllers string.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices.ActiveDirectory;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    public partial class ConnectionForm : Form
    {
        /// <summary>
        /// Holds the typed user name and password while "use current credentials" is ticked, so
        /// unticking can put them back.
        /// </summary>
        private string user;
        private string pass;
        /// <summary>
        /// True while user and pass hold a stash that has not yet been restored.
        /// </summary>
        private bool credsSaved;
        /// <summary>
        /// Comma-separated domain controller names; GetConnection rebuilds it from the grid, and
        /// switching to "all controllers" empties it.
        /// </summary>
        private string DomainControllers;

        /// <summary>
        /// Null means a new connection is being created; otherwise its values fill the form and its
        /// GUID is kept on save.
        /// </summary>
        public ADFastReporterLib.Connection editConnection { get; set; }

        public string Server
        {
            get
            {
                string server = serverTextBox.Text;

                // The warning is shown, but the value is still returned; callers decide whether to
                // stop.
                if (!useCurrentDomainCheckBox.Checked && string.IsNullOrEmpty(server))
                {
                    MessageBox.Show("Please fill in the domain name.", "Domain name empty", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // The trimmed text is returned, so surrounding spaces are never saved.
                return server.Trim();
            }
            set
            {
                serverTextBox.Text = value;
            }
        }
        
        public string ConnectionName
        {
            get
            {                
                string conName = nameTextBox.Text;
                if (string.IsNullOrEmpty(conName))
                {
                    MessageBox.Show("Please fill in connection name.", "Name empty", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return conName.Trim();
            }
            set
            {
                nameTextBox.Text = value;
            }
        }

        public string UserName
        {
            get
            {
                string user = string.Empty;
                // When current credentials are used, the user name is always empty, whatever the
                // text box holds.
                if (!currentCredsCheckBox.Checked)
                {
                    user = userTextBox.Text;
                    if (string.IsNullOrEmpty(user))
                    {
                        MessageBox.Show("Please fill in username.", "Username empty", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return user;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Password
        {
            get
            {
                string password = string.Empty;
                // The password is returned untrimmed.
                if (!currentCredsCheckBox.Checked)
                {
                    return passTextBox.Text;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public ConnectionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when a required value is missing, after the property getters have shown
        /// their warnings. Each getter is read again when the Connection is built, so a warning can
        /// appear more than once.
        /// </summary>
        private Connection GetConnection()
        {
            if (string.IsNullOrEmpty(ConnectionName)) return null;
            if (string.IsNullOrEmpty(Server) && !useCurrentDomainCheckBox.Checked) return null;
            if (string.IsNullOrEmpty(UserName) && !currentCredsCheckBox.Checked) return null;

            // Only the ticked rows count. For example, rows dc1 (ticked), dc2 (unticked) and dc3
            // (ticked) give "dc1,dc3".
            if (selectedDCRadioButton.Checked)
            {
                DomainControllers = string.Empty;
                foreach (DataGridViewRow dr in dcDataGridView.Rows)
                {
                    if ((bool)dr.Cells[0].Value)
                    {
                        if (DomainControllers.Length > 0)
                        {
                            DomainControllers = DomainControllers + "," + (string)dr.Cells[1].Value;
                        }
                        else
                        {
                            DomainControllers = (string)dr.Cells[1].Value;
                        }
                    }
                }
            }

            if (editConnection != null)
            {
                // Reusing the existing GUID lets DBHelper.EditConnection update the same record
                // instead of adding a new one.
                return new Connection(editConnection._GUID, ConnectionName, Server, currentCredsCheckBox.Checked, UserName, Password, savePassCheckBox.Checked, defaultCheckBox.Checked, useCurrentDomainCheckBox.Checked, containerTextBox.Text, DomainControllers);
            }
            else
            {
                return new Connection(Guid.NewGuid().ToString(), ConnectionName, Server, currentCredsCheckBox.Checked, UserName, Password, savePassCheckBox.Checked, defaultCheckBox.Checked, useCurrentDomainCheckBox.Checked, containerTextBox.Text, DomainControllers);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A null result leaves the dialog open so the user can complete the fields.
                Connection con = GetConnection();
                if (con != null)
                {
                    DBHelper dbHelper = new DBHelper();
                    if (editConnection != null)
                    {
                        dbHelper.EditConnection(con);
                    }
                    else
                    {
                        dbHelper.AddConnection(con);
                    }
                    // Setting DialogResult closes the modal form; the caller sees OK only after a
                    // successful write.
                    this.DialogResult = DialogResult.OK;
                }
            }                
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection form - save."), false);
            }
        }

        private void ConnectionForm_Load(object sender, EventArgs e)
        {
            if (editConnection != null)
            {
                nameTextBox.Text = editConnection.Name;
                serverTextBox.Text = editConnection.Server;
                // Setting these check boxes raises their CheckedChanged handlers, which enable or
                // disable the related fields.
                useCurrentDomainCheckBox.Checked = editConnection.UseCurrentDomain;
                // If UseCurrentUser is false, unticking the default fires UpdateCredFields, which
                // writes the empty stash into the text boxes; the next two lines must come after
                // it to put the saved values back.
                currentCredsCheckBox.Checked = editConnection.UseCurrentUser;
                userTextBox.Text = editConnection.Username;
                passTextBox.Text = editConnection.Password;
                savePassCheckBox.Checked = editConnection.SavePass;
                defaultCheckBox.Checked = editConnection.UseAsDefault;
                containerTextBox.Text = editConnection.Container;
                DomainControllers = editConnection.DomainControllers;
                if (string.IsNullOrEmpty(DomainControllers))
                {
                    AllDCRadioButton.Checked = true;
                }
                else
                {
                    // Rebuilds the grid from the live domain and ticks the saved names; this also
                    // selects the "selected controllers" option.
                    SetupDCGrid(editConnection.GetDomainControllers());
                }
            }
            else
            {
                defaultCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// With no list, every controller found starts ticked; with a list, rows start unticked and
        /// only exact, case-sensitive name matches are ticked.
        /// </summary>
        private void SetupDCGrid(string[] DCList=null)
        {
            try
            {
                dcDataGridView.Rows.Clear();
                // Cleared before GetConnection runs, because that call rebuilds the list from the
                // grid that was just emptied.
                DomainControllers = string.Empty;

                // The domain is found using the form's current name, domain and credential values,
                // so those must be filled in first. Errors from this lookup go to the outer catch.
                Domain d = Domain.GetDomain(GetConnection().GetContext());
                // The inner catch reports a failed enumeration but keeps any rows already added
                // and still marks the saved list.
                try
                {
                    foreach (System.DirectoryServices.ActiveDirectory.DomainController dc in d.DomainControllers)
                    {
                        dcDataGridView.Rows.Add(new Object[] { DCList == null, dc.Name });
                    }
                }
                catch (Exception dcE)
                {
                    ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(dcE, "Connection form - Failed to locate all domain controllers."), false);
                }

                //mark selected DC's into the grid
                if (DCList != null)
                {
                    foreach (string s in DCList)
                    {
                        foreach (DataGridViewRow dr in dcDataGridView.Rows)
                        {
                            if ((string)dr.Cells[1].Value == s)
                            {
                                ((DataGridViewCheckBoxCell)dr.Cells[0]).Value = true;
                            }
                        }
                    }
                    // This raises selectedDCRadioButton_CheckedChanged; because rows now exist,
                    // that handler does not rebuild the grid. If no controllers were found, it
                    // calls SetupDCGrid again with every row ticked.
                    selectedDCRadioButton.Checked = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection form - SetupDCGrid"), false);
            }
        }

        private void currentCredsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCredFields(true);
        }
        /// <summary>
        /// Ticking stashes and clears the credentials, and unticking restores them. For example,
        /// typing "bob", ticking, then unticking puts "bob" back with credsSaved false again.
        /// Passing false first forces the box off.
        /// </summary>
        private void UpdateCredFields(bool credChecked)
        {
            if (!credChecked)
            {
                currentCredsCheckBox.Checked = false;
            }            
            userTextBox.Enabled = !currentCredsCheckBox.Checked;
            passTextBox.Enabled = !currentCredsCheckBox.Checked;
            userLabel.Enabled = userTextBox.Enabled;
            passLabel.Enabled = passTextBox.Enabled;
            savePassCheckBox.Enabled = !currentCredsCheckBox.Checked;

            if (currentCredsCheckBox.Checked && !credsSaved)
            {
                user = userTextBox.Text;
                pass = passTextBox.Text;
                userTextBox.Text = "";
                passTextBox.Text = "";
                // Saving a password has no meaning with current credentials, so the option is
                // reset.
                savePassCheckBox.Checked = false;
                credsSaved = true;
            }
            else
            {
                userTextBox.Text = user;
                passTextBox.Text = pass;
                credsSaved = false;
            }
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The buttons stay disabled until testBackgroundWorker_RunWorkerCompleted
                // re-enables them, which prevents a second test or closing the dialog mid-test.
                testButton.Text = "Connecting...";
                testButton.Enabled = false;
                saveButton.Enabled = false;
                cancelButton.Enabled = false;
                // An empty server is passed when the current domain is used, so the Server getter
                // and its warning are skipped.
                string _server = string.Empty;
                if (!useCurrentDomainCheckBox.Checked)
                {
                    _server = Server;
                }
                // The arguments are captured here on the UI thread because the worker must not
                // read the controls.
                testBackgroundWorker.RunWorkerAsync(new TestArgs(UserName, Password, _server));
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection form - test button."), false);
            }
        }

        private void useCurrentDomainCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            serverLabel.Enabled = !useCurrentDomainCheckBox.Checked;
            serverTextBox.Enabled = !useCurrentDomainCheckBox.Checked;
        }

        /// <summary>
        /// Carries the result of the test from the worker thread back to the completion handler.
        /// </summary>
        private class TestResults
        {
            public bool success = false;
            public string errors = "";
        }

        /// <summary>
        /// Holds the credentials and domain read before the test starts.
        /// </summary>
        private class TestArgs
        {
            public string username = "";
            public string pass = "";
            public string domain = "";

            public TestArgs(string user, string pwd, string domn)
            {
                username = user;
                pass = pwd;
                domain = domn;
            }


        }

        private void testBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            TestResults results = new TestResults();
            // TestConnection fills results.errors through its out parameter, even when it returns
            // false.
            results.success = Connection.TestConnection(((TestArgs)e.Argument).username, ((TestArgs)e.Argument).pass, ((TestArgs)e.Argument).domain, out results.errors);
            
            e.Result = results;
        }

        /// <summary>
        /// Runs back on the UI thread, so it can show message boxes and re-enable the buttons.
        /// </summary>
        private void testBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {           
            bool success = ((TestResults)e.Result).success;
            if (success)
            {
                MessageBox.Show("Test successful.", "Test", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {                                            
                // TestConnection fills errors through out. When it is empty, a generic hint is
                // shown instead.
                if (!string.IsNullOrEmpty(((TestResults)e.Result).errors))
                {
                    MessageBox.Show("Test failed.\n" + ((TestResults)e.Result).errors, "Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("Test failed.\nMake sure this server is accessible and it is running Microsoft Active Directory Domain Services.", "Test", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }                
            }
            testButton.Text = "Test";
            testButton.Enabled = true;
            saveButton.Enabled = true;
            cancelButton.Enabled = true;
        }

        private void containerButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker browses using a connection built from the current field values; the
                // chosen container replaces the text only when the picker returns OK.
                using (SelectContainer sc = new SelectContainer())
                {
                    sc.Setup(GetConnection());
                    if (sc.ShowDialog() == DialogResult.OK)
                    {
                        containerTextBox.Text = sc.SelectedContainer;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection form - container."), false);
            }
        }

        /// <summary>
        /// The grid is loaded only when it is empty, so switching back keeps earlier ticks unless
        /// "all controllers" cleared the rows.
        /// </summary>
        private void selectedDCRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (selectedDCRadioButton.Checked)
            {
                if (dcDataGridView.RowCount == 0)
                {
                    SetupDCGrid();
                }
            }
        }

        private void AllDCRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (AllDCRadioButton.Checked)
            {
                // Clearing the rows makes the next switch to "selected controllers" reload the
                // list from the domain.
                dcDataGridView.Rows.Clear();
                DomainControllers = string.Empty;
            }
        }
    }
}
