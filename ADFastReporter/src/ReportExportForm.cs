using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Writes a saved run (by its log id) or a results table to a file with the ExportHelper,
    /// showing progress meanwhile. Closes with OK when the file was written.
    /// </summary>
    public partial class ReportExportForm : Form
    {
        private ExportHelper exportHelper;
        private bool result;

        public ReportExportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// format is "CSV", "EXCEL" or "HTML". A reportLogId of -1 exports data instead of a saved
        /// run.
        /// </summary>
        public void Setup(string format, int reportLogId, string filePath, List<ReportField> fields, DataTable data = null)
        {
            exportHelper = new ExportHelper((ExportFormats)Enum.Parse(typeof(ExportFormats), format), reportLogId, filePath, fields, data);
            DBHelper dbHelper = new DBHelper();
            exportHelper.htmlCustomFormat = Options.GetHTMLFormat(dbHelper);
            if (exportHelper.htmlCustomFormat == Options.INTERNAL_CSS_FORMAT)
                exportHelper.htmlCustomFormatData = dbHelper.ReadSetting(Options.INTERNAL_CSS);
            if (exportHelper.htmlCustomFormat == Options.HTML_TEMPLATE_FORMAT)
                exportHelper.htmlCustomFormatData = dbHelper.ReadSetting(Options.HTML_TEMPLATE_PATH);
            exportHelper.ExportDone = (sender, e) => result = e.Result;
            fileLabel.Text = "Exporting to " + filePath;
        }

        private void ReportExportForm_Shown(object sender, EventArgs e)
        {
            new Thread(() =>
            {
                try
                {
                    exportHelper.DoExport();
                }
                catch (Exception ex)
                {
                    // A missing HTML template is read before the helper's own error handling.
                    ExceptionHelperLog.Log(ex, "Report export form - export.");
                    result = false;
                }
                BeginInvoke(new Action(() => DialogResult = result ? DialogResult.OK : DialogResult.Abort));
            }) { IsBackground = true }.Start();
        }
    }
}
