/*
 * Opens MainForm over the shared database and drives it through its private controls, which it
 * finds by field name with reflection. Each test makes sure a connection exists, either by adding
 * one directly or by walking the connection manager dialogs with a timer. The finally block
 * removes that connection again. The first test moves a field between the two lists and reloads
 * the report form to confirm the change was stored. The second checks that a newly saved
 * connection ends up selected.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ADFastReporter;
using Xunit;

namespace ADFastReporterLib.Tests
{
    /// <summary>
    /// The main window created as Program.Main creates it, over the test copy of the shipped
    /// database, driven through the controls and handlers InitializeComponent sets up.
    /// </summary>
    [Collection("Lib database")]
    public class MainFormTests
    {
        private static T Field<T>(object form, string name)
        {
            // Reads a field of any visibility by name. A wrong name makes GetField return null and
            // this line throw, so the names must match the form's fields.
            return (T)form.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void ChoosingAReportFormShowsItsFieldsAndMovedFieldsAreSaved()
        {
            DBHelper db = new DBHelper();
            string connectionId = Guid.NewGuid().ToString();
            // With a connection in place, showing the window opens no connection manager.
            db.AddConnection(new Connection(connectionId, "Main window test", "127.0.0.1", true, "", "", false, false, false, "", ""));
            try
            {
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.False(form.Exit);

                    TreeView tree = Field<TreeView>(form, "usersTreeView");
                    // This is the second report node under the first tree node, and its Tag holds
                    // the ReportForm whose fields the lists show.
                    TreeNode reportNode = tree.Nodes[0].Nodes[1];
                    tree.SelectedNode = reportNode;
                    ReportForm report = (ReportForm)reportNode.Tag;
                    string savedFields = report.DisplayAttributes;
                    ListView available = Field<ListView>(form, "usersAttrbListView");
                    ListView selected = Field<ListView>(form, "usersSelectedAttrbListView");
                    Assert.Equal(report.Description, Field<TextBox>(form, "userDescTextBox").Text);
                    // DisplayAttributes is a comma-separated list of field IDs, and the selected
                    // list shows them in the same order.
                    Assert.Equal(savedFields.Split(','), selected.Items.Cast<ListViewItem>().Select(i => ((ReportField)i.Tag)._ID.ToString()));
                    Assert.NotEmpty(available.Items);

                    ListViewItem item = available.Items[0];
                    item.Selected = true;
                    Field<Button>(form, "addFieldToDisplayButton").PerformClick();
                    Assert.Contains(item, selected.Items.Cast<ListViewItem>());
                    // A freshly loaded ReportType shows the add was stored at once, with the moved
                    // ID appended at the end; for example, 1180,994 becomes 1180,994,755 when
                    // field 755 is moved.
                    Assert.Equal(savedFields + "," + ((ReportField)item.Tag)._ID, new ReportType(10).ReloadReportForm(report._ID).DisplayAttributes);

                    item.Selected = true;
                    Field<Button>(form, "removeFieldToDisplayButton").PerformClick();
                    Assert.Contains(item, available.Items.Cast<ListViewItem>());
                    Assert.Equal(savedFields, new ReportType(10).ReloadReportForm(report._ID).DisplayAttributes);
                }
            }
            finally
            {
                // Runs even when an assertion fails, leaving the shared database as it was.
                db.DeleteConnection(connectionId);
            }
        }

        [Fact]
        public void AConnectionSavedInTheConnectionManagerIsListedAndSelected()
        {
            // The GUID makes the name unique, so the cleanup can find this test's connections by
            // name.
            string name = "Saved in the manager " + Guid.NewGuid().ToString("N");
            bool newClicked = false, saved = false;
            // Drives the modal dialogs as a user would: New in the connection manager, fill in and
            // save the connection form, then close the manager.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                ConnectionForm connectionForm = Application.OpenForms.OfType<ConnectionForm>().FirstOrDefault();
                ConnectionManagerForm manager = Application.OpenForms.OfType<ConnectionManagerForm>().FirstOrDefault();
                // The flags stop the save and New steps from running twice. The connection form is
                // checked first because the manager stays open beneath it.
                if (connectionForm != null && connectionForm.Visible && !saved)
                {
                    saved = true;
                    Field<TextBox>(connectionForm, "nameTextBox").Text = name;
                    Field<CheckBox>(connectionForm, "useCurrentDomainCheckBox").Checked = false;
                    Field<TextBox>(connectionForm, "serverTextBox").Text = "127.0.0.1";
                    Field<Button>(connectionForm, "saveButton").PerformClick();
                }
                else if (manager != null && manager.Visible && !newClicked)
                {
                    newClicked = true;
                    // Mono fires no tick while a tick handler runs, so the modal connection form
                    // is opened after this handler returns.
                    manager.BeginInvoke((Action)Field<Button>(manager, "newConnButton").PerformClick);
                }
                else if (manager != null && connectionForm == null)
                {
                    // After saving, the connection form has closed, so closing the manager ends
                    // its modal loop.
                    manager.Close();
                }
            };
            timer.Start();
            DBHelper db = new DBHelper();
            try
            {
                using (MainForm form = new MainForm())
                {
                    // At first start (no connection yet) the window opens the manager itself.
                    form.Show();
                    Application.DoEvents();
                    // If the manager already opened during Show and the steps ran inside DoEvents,
                    // no click is needed. Otherwise the toolbar button opens the manager.
                    if (!newClicked)
                    {
                        Field<ToolStripButton>(form, "manageConnButton").PerformClick();
                    }

                    ToolStripComboBox connections = Field<ToolStripComboBox>(form, "connectionComboBox");
                    Assert.Equal(name, ((Connection)connections.SelectedItem).Name);
                }
            }
            finally
            {
                timer.Dispose();
                // Deletes every connection with this test's name, including any that were saved
                // more than once.
                foreach (Connection connection in db.ReadConnections().Where(c => c.Name == name))
                {
                    db.DeleteConnection(connection._GUID);
                }
            }
        }
    }
}
