using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Runs a report with the Generator on a worker thread and shows its progress. The caller sets
    /// the report, fields and connection, and after OK reads the results, the errors and what the
    /// user chose to do with them.
    /// </summary>
    public partial class GeneratorForm : Form
    {
        public ReportForm selectedReport;
        public List<ReportField> selectedFields;
        public Connection conn;
        public bool NoReportLog;
        public int DNFormat;

        public string errors;
        public Stopwatch sw = new Stopwatch();
        public List<ReportRecord> resultItems = new List<ReportRecord>();
        public string ReportLogNotes;
        // 0 nothing, 1 show as a table, 2 export to a file, 3 send by e-mail
        public int ResultAction;
        // "CSV", "EXCEL", "HTML", or "BODY" for an e-mail with the report as its text
        public string ExportFormat;

        private Generator generator;
        private bool running;

        public GeneratorForm()
        {
            InitializeComponent();
        }

        private void GeneratorForm_Shown(object sender, EventArgs e)
        {
            Text = "Generating report - " + selectedReport.Name;
            generator = new Generator(conn, selectedReport, selectedFields, NoReportLog, DNFormat);
            // The generator reports from its own thread; the form is updated on the UI thread.
            generator.ProgressChanged += (s, args) => BeginInvoke(new Action(() => ShowProgress(args)));
            generator.ReportDone += (s, args) => BeginInvoke(new Action(() => ReportDone(args)));
            running = true;
            sw.Start();
            new Thread(generator.GenerateVoid) { IsBackground = true }.Start();
        }

        private void ShowProgress(Generator.ProgressChangedArgs args)
        {
            statusLabel.Text = args.Progress;
            // Task lines come once per object; only the other types are kept in the list.
            if (args.Type != "Task")
                logListBox.Items.Add(args.Type + ": " + args.Progress);
        }

        private void ReportDone(Generator.ReportDoneArgs args)
        {
            sw.Stop();
            running = false;
            progressBar.Style = ProgressBarStyle.Continuous;
            errors = args.Errors;
            ReportLogNotes = args.Notes;
            resultItems = args.Results;

            if (args.Cancelled)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            // The caller shows the errors. A Pro-only field in the form's filter stops the run,
            // and the message names the field.
            if (!string.IsNullOrEmpty(errors))
            {
                if (args.ContainsProOnlyFields)
                    errors += Environment.NewLine + "Reports with this field need AD FastReporter Pro (Help - Get Pro version).";
                DialogResult = DialogResult.OK;
                return;
            }
            // Options "open in table view" skips the choice below.
            if (Options.OpenInTableView)
            {
                ResultAction = 1;
                DialogResult = DialogResult.OK;
                return;
            }
            statusLabel.Text = resultItems.Count + " records found. Choose what to do with them.";
            resultGroupBox.Enabled = true;
            okButton.Enabled = true;
            cancelButton.Text = "Close";
            tableRadioButton.Checked = true;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (running)
            {
                // The form closes when the generator reports that it stopped.
                generator.Cancel();
                cancelButton.Enabled = false;
                statusLabel.Text = "Cancelling...";
            }
            else
            {
                // Closing after a run: the run counts, its results are not used.
                ResultAction = 0;
                DialogResult = DialogResult.OK;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            ResultAction = tableRadioButton.Checked ? 1 : exportRadioButton.Checked ? 2 : 3;
            ExportFormat = (string)formatComboBox.SelectedItem;
            DialogResult = DialogResult.OK;
        }

        private void resultRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The format list applies to export and e-mail; only an e-mail can carry the report
            // as its text.
            formatComboBox.Items.Clear();
            formatComboBox.Items.AddRange(new object[] { "CSV", "EXCEL", "HTML" });
            if (emailRadioButton.Checked)
                formatComboBox.Items.Add("BODY");
            formatComboBox.SelectedIndex = 0;
            formatComboBox.Enabled = !tableRadioButton.Checked;
        }
    }
}
