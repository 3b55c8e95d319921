using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Loads the rows of a saved run from the database while showing progress. Data has one column
    /// per field, named by field id. Closes with OK when the run's fields were read.
    /// </summary>
    public partial class LoadReportLogForm : Form
    {
        public DataTable Data { get; private set; }

        private int reportLogId;

        public LoadReportLogForm()
        {
            InitializeComponent();
        }

        public void Setup(int reportLogId)
        {
            this.reportLogId = reportLogId;
        }

        private void LoadReportLogForm_Shown(object sender, EventArgs e)
        {
            new Thread(() =>
            {
                // Errors are logged by DBHelper, which returns what it read so far.
                Data = new DBHelper().LoadReportLogItems(reportLogId);
                BeginInvoke(new Action(() => DialogResult = Data.Columns.Count > 0 ? DialogResult.OK : DialogResult.Abort));
            }) { IsBackground = true }.Start();
        }
    }
}
