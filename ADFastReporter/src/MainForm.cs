/*
 * Builds the main window: the constructor turns on logging when the command line carries /log,
 * then loads the stored product key before the controls are created. The options dialog copies its
 * report-log and DN format settings into fields once it closes. A product key is checked by
 * splitting it on hyphens into five groups and testing the first four, each by a sum over its four
 * characters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using ADFastReporterLib;
using System.Security.Cryptography.X509Certificates;

namespace ADFastReporter
{
    public partial class MainForm : Form
    {
        private const string DUPLICATE_REPORT_FORM = "Duplicate Report Form";
        private const string NEW_REPORT_FORM = "New Report Form";
        private const string EDIT_REPORT_FORM = "Edit Report Form";
        private const string DELETE_REPORT_FORM = "Delete Report Form";
        private const string TASK_MANAGER = "Task manager";
        private const string PRO_ONLY = "(Pro only)";
        private string CurrentVersion = String.Empty;
        private DBHelper dbHelper;

        /// <summary>
        /// One entry per report tab. SelectedLogNode indexes it by reportTabControl.SelectedIndex,
        /// so its order must match the tabs that InitializeComponent adds.
        /// </summary>
        private List<ReportTypeControls> reportTypes;

        private TreeNode selectedNode;
        private TreeNode selectedLogNode;

        public bool Exit = false;
        private int lastReportTabIndex = -1;

        private List<Connection> connections;

        private string ProductKey = "";
        bool NoReportLog = false;
        private int DNFormat = 3;


        public MainForm()
        {
            System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            CurrentVersion = fvi.FileVersion;

            string[] args = Environment.GetCommandLineArgs();
            // GetCommandLineArgs lists the program path first. The match ignores case, so /LOG
            // also turns logging on, and each match writes one start line.
            foreach (string arg in args)
            {
                if (arg.ToLower().Equals("/log"))
                {
                    Logger.LoggerEnabled = true;
                    Logger.WriteLog("Started. Version: " + CurrentVersion);
                }
            }
            
            ProductKey = Options.ProductKey;
            InitializeComponent();
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OptionsForm form = new OptionsForm())
            {
                form.ShowDialog();
                // These are read after ShowDialog returns, however the dialog was closed, so the
                // fields match whatever Options now holds.
                NoReportLog = Options.NoReportLog;
                DNFormat = Options.DNFormat;
            }
        }

        private bool ValidateKey(string key)
        {
            string[] parts = key.Split('-');

            // Any key without exactly four hyphens fails here.
            if (parts.Length != 5)
            {
                return false;
            }

            // The fifth group is split off but never tested. && stops at the first group that
            // fails.
            return ValidateKeyParts(parts[0], 1) &&
                ValidateKeyParts(parts[1], 2) &&
                ValidateKeyParts(parts[2], 3) &&
                ValidateKeyParts(parts[3], 4);
        }

        /// <summary>
        /// Maps an ASCII digit or uppercase letter to 0 to 35. For example, '7' (55) gives 7 and
        /// 'A' (65) gives 10, while lowercase 'a' (97) gives 42.
        /// </summary>
        private int GetRealPartValue(int value)
        {
            if (value < 65)
                return value - 48;
            else
                return value - 55;
        }

        private bool ValidateKeyParts(string part, int partIndex)
        {
            if (part.Length != 4)
                return false;

            int first = GetRealPartValue(part[0]);
            int second = GetRealPartValue(part[1]);
            int third = GetRealPartValue(part[2]);
            int fourth = GetRealPartValue(part[3]);
            // The group passes only if first + second - (third + fourth) equals that group's
            // constant. Any index outside 1 to 4 fails.
            switch (partIndex)
            {
                case 1:
                    return first + second - (third + fourth) == 16;
                case 2:
                    return first + second - (third + fourth) == 11;
                case 3:
                    return first + second - (third + fourth) == 9;
                case 4:
                    return first + second - (third + fourth) == 10; 
                default: 
                    return false;
            }
             
        }
    }
}
