using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Creates, edits or duplicates a report form (Pro only: the menus that open it are disabled
    /// in the Free edition). SelectedReportType is the type id of the saved form.
    /// </summary>
    public partial class ReportFormManagerForm : Form
    {
        public int SelectedReportType { get; private set; }

        private ReportForm editReport;
        private bool duplicate;

        public ReportFormManagerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With editReport null a new form is made in the given type; with duplicate a copy of
        /// editReport, with its fields and filters, is made.
        /// </summary>
        public void Setup(List<ReportTypeControls> reportTypes, Connection connection, int reportTypeId, ReportForm editReport, bool duplicate)
        {
            this.editReport = editReport;
            this.duplicate = duplicate;
            foreach (ReportTypeControls item in reportTypes)
            {
                int index = categoryComboBox.Items.Add(item.ReportType);
                if (item.ReportType.TypeId == reportTypeId)
                    categoryComboBox.SelectedIndex = index;
            }
            // An edited or copied form keeps its category.
            categoryComboBox.Enabled = (editReport == null);
            if (editReport != null)
            {
                nameTextBox.Text = duplicate ? "Copy of " + editReport.Name : editReport.Name;
                descriptionTextBox.Text = editReport.Description;
                Text = duplicate ? "Duplicate report form" : "Edit report form";
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (categoryComboBox.SelectedItem == null || string.IsNullOrEmpty(nameTextBox.Text))
            {
                MessageBox.Show("Please select the category and enter the name of the report form.", "Report form", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DBHelper dbHelper = new DBHelper();
            SelectedReportType = ((ReportType)categoryComboBox.SelectedItem).TypeId;
            if (editReport != null && !duplicate)
            {
                editReport.Name = nameTextBox.Text;
                editReport.Description = descriptionTextBox.Text;
                dbHelper.EditReportForm(editReport);
            }
            else
            {
                ReportForm newReport = new ReportForm(-1, nameTextBox.Text, SelectedReportType, descriptionTextBox.Text);
                if (editReport != null)
                    newReport.DisplayAttributes = editReport.DisplayAttributes;
                long newId = dbHelper.AddReportForm(newReport);
                if (editReport != null && newId > -1)
                    dbHelper.SaveReportFilter(editReport.Filters, newId);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
