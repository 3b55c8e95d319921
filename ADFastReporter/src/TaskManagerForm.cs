/*
 * Lists the stored report tasks, each row tagged with its Task so edit and delete can read it
 * back. ReportTypesList and Connections must be set before New or Edit, since they are handed to
 * TaskForm. After a save or delete the list is rebuilt from the database instead of being patched,
 * and a double-click on a row runs the same handler as Edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Lists the scheduled report tasks; adds and edits them through TaskForm and deletes them
    /// (Pro only: the menu that opens it is disabled in the Free edition).
    /// </summary>
    public partial class TaskManagerForm : Form
    {
        public List<ReportTypeControls> ReportTypesList { get; set; }
        public List<Connection> Connections { get; set; }

        public TaskManagerForm()
        {
            InitializeComponent();
        }

        public void LoadTasks()
        {
            tasksListView.Items.Clear();
            foreach (Task task in new DBHelper().ReadTasks())
            {
                // With ExportToFile and SaveInDB set this gives "Export Save"; with no action set
                // the column is empty.
                string actions = (task.ExportToFile ? "Export " : "") + (task.SendEmail ? "E-mail " : "") + (task.SaveInDB ? "Save" : "");
                tasksListView.Items.Add(new ListViewItem(new string[] { task.ReportName, task.ConnectionName, actions }) { Tag = task });
            }
        }

        /// <summary>
        /// A null task opens TaskForm for a new task; the list reloads only when the dialog returns
        /// OK.
        /// </summary>
        private void EditTask(Task task)
        {
            using (TaskForm f = new TaskForm())
            {
                f.ReportTypes = ReportTypesList;
                f.Connections = Connections;
                f.Setup(task);
                if (f.ShowDialog() == DialogResult.OK)
                    LoadTasks();
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            EditTask(null);
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            if (tasksListView.SelectedItems.Count > 0)
                EditTask((Task)tasksListView.SelectedItems[0].Tag);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so the first selected item is the only one; the question is
            // asked only when a row is selected.
            if (tasksListView.SelectedItems.Count > 0
                && MessageBox.Show("Are You sure want to delete this task?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                new DBHelper().DeleteTask(((Task)tasksListView.SelectedItems[0].Tag)._ID);
                LoadTasks();
            }
        }
    }
}
