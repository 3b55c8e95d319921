/*
 * Lets the user list, add, edit, delete and auto-detect saved directory server connections in a
 * modal dialog. A single DBHelper reads and deletes stored connections. LoadConnections rebuilds
 * the list view from it at load and after any child dialog or delete succeeds. Each list item
 * carries its Connection object in Tag, which getConnection casts back for the edit and delete
 * handlers. Each button handler catches its exceptions, passes them to ExceptionHelperLog.Log with
 * a context message and shows the returned exception through DisplaySorry with top set to false,
 * so errors are reported to the user rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    public partial class ConnectionManagerForm : Form
    {
        /// <summary>
        /// Created once in the constructor; this form only reads and deletes through it, and
        /// reloads from it after ConnectionForm returns OK.
        /// </summary>
        DBHelper dbHelper;

        public ConnectionManagerForm()
        {
            dbHelper = new DBHelper();
            InitializeComponent();
        }

        private void ConnectionManagerForm_Load(object sender, EventArgs e)
        {
            LoadConnections();
        }

        private void newConnButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (ConnectionForm f = new ConnectionForm())
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        LoadConnections();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection manager new connection error."), false);
            }
        }

        private void LoadConnections()
        {
            try
            {
                // Reads the whole list before clearing the view, so if reading throws, the catch
                // leaves the previously shown items in place.
                List<Connection> connList = dbHelper.ReadConnections();
                connectionListView.Items.Clear();

                foreach (Connection dbConn in connList)
                {
                    // The item shows only the name while the Connection itself sits in Tag, so a
                    // selection maps back to its record without a lookup by name, even when two
                    // connections share a name.
                    connectionListView.Items.Add(new ListViewItem(dbConn.Name) { Tag = dbConn });
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection manager load connections error."), false);
            }
        }

        private void editConnButton_Click(object sender, EventArgs e)
        {
            try
            {
                Connection item = this.getConnection();
                // getConnection has already warned the user when nothing is selected, so the
                // handler just stops.
                if (item == null)
                {
                    return;
                }

                using (ConnectionForm f = new ConnectionForm())
                {
                    // The selected record is handed to the dialog before it is shown; the list is
                    // reloaded only if the dialog ends with OK.
                    f.editConnection = item;
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        LoadConnections();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection manager edit connection error."), false);
            }
        }

        private Connection getConnection()
        {
            // MultiSelect is off in the designer, so at most one item is selected and index 0 is
            // that item.
            if (connectionListView.SelectedItems.Count > 0)
            {
                return (Connection)connectionListView.SelectedItems[0].Tag;
            }

            // Warning here lets callers need only a null check; the double-click handler checks
            // the selection first and so never reaches this message.
            MessageBox.Show("No connection selected! Please select a connection from the list or create a new connection.", "No connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return null;
        }

        private void delConnButton_Click(object sender, EventArgs e)
        {
            try
            {
                Connection item = this.getConnection();
                if (item == null)
                {
                    return;
                }

                DialogResult result = MessageBox.Show("Are You sure want to delete connection '" + item.Name + "'?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // The list is refreshed only when DeleteConnection reports success; on false
                    // no message is shown and the item stays in the view.
                    if (this.dbHelper.DeleteConnection(item._GUID))
                    {
                        this.LoadConnections();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection manager delete connection error."), false);
            }
        }

        private void connectionListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit and Delete start disabled in the designer and then follow whether anything is
            // selected; getConnection still guards the empty case.
            editConnButton.Enabled = (connectionListView.SelectedItems.Count > 0);
            delConnButton.Enabled = (connectionListView.SelectedItems.Count > 0);
        }

        private void detectButton_Click(object sender, EventArgs e)
        {
            try
            {
                ConnectionDetectForm iblox = new ConnectionDetectForm();
                // This form stops being topmost from here on; nothing in this handler sets it
                // back.
                this.TopMost = false;
                DialogResult detect = iblox.ShowDialog();

                // Only OK and No are handled; any other result from the detection dialog does
                // nothing.
                switch (detect)
                {
                    case DialogResult.OK:
                        {
                            using (ConnectionForm f = new ConnectionForm())
                            {
                                f.ConnectionName = iblox.domainName;
                                // The same detected flag sets both the domain and the credentials
                                // check boxes, and the server name is copied only when the current
                                // domain is not used.
                                f.useCurrentDomainCheckBox.Checked = iblox.userCurrentDomain;
                                if (!iblox.userCurrentDomain)
                                {
                                    f.Server = iblox.serverName;
                                }
                                f.currentCredsCheckBox.Checked = iblox.userCurrentDomain;
                                if (f.ShowDialog() == DialogResult.OK)
                                {
                                    LoadConnections();
                                }
                            }
                        }
                        break;
                    case DialogResult.No:
                        {
                            MessageBox.Show("No server running Active Directory services could be detected.", "AD server detection", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Connection manager auto detect error."), false);
            }
        }

        private void connectionListView_DoubleClick(object sender, EventArgs e)
        {
            if (connectionListView.SelectedItems.Count > 0)
            {
                editConnButton_Click(sender, e);
            }
        }
    }
}
