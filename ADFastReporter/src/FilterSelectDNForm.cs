using System;
using System.Windows.Forms;

namespace ADFastReporter
{
    /// <summary>
    /// Lets the user pick one of several objects a DN search found. The caller fills the grid's
    /// DN, CN and DESC columns.
    /// </summary>
    public partial class FilterSelectDNForm : Form
    {
        public string SelectedDN { get; private set; }
        public string SelectedCN { get; private set; }

        public FilterSelectDNForm()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (selectDataGridView.CurrentRow == null)
                return;
            SelectedDN = Convert.ToString(selectDataGridView.CurrentRow.Cells["DN"].Value);
            SelectedCN = Convert.ToString(selectDataGridView.CurrentRow.Cells["CN"].Value);
            DialogResult = DialogResult.OK;
        }

        private void selectDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            okButton_Click(sender, e);
        }
    }
}
