using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Chooses the fields a task's report shows. SelectedFields holds the checked field ids,
    /// comma-separated, in list order; the fields already chosen come first, in their order.
    /// </summary>
    public partial class TaskReportCustomizeForm : Form
    {
        public string SelectedFields { get; private set; }

        public TaskReportCustomizeForm()
        {
            InitializeComponent();
        }

        public void Setup(string reportName, List<ReportField> fields, string displayAttributes)
        {
            reportLabel.Text = "Fields shown by report '" + reportName + "':";
            List<string> ids = (displayAttributes ?? "").Split(',').ToList();
            foreach (string id in ids)
            {
                ReportField field = fields.Find(f => f._ID.ToString() == id);
                if (field != null)
                    fieldsCheckedListBox.Items.Add(field, true);
            }
            foreach (ReportField field in fields.Where(f => !ids.Contains(f._ID.ToString())))
                fieldsCheckedListBox.Items.Add(field, false);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            SelectedFields = string.Join(",", fieldsCheckedListBox.CheckedItems.Cast<ReportField>().Select(f => f._ID));
            DialogResult = DialogResult.OK;
        }
    }
}
