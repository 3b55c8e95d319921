/*
 * Holds a version string together with its changelog text. The constructor stores both values as
 * given, and either property can be reassigned later.
 */
using System;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    public partial class MainForm : Form
    {
        private class NewVersionInfo
        {
            public string Version { get; set; }
            public string Changelog { get; set; }

            public NewVersionInfo(string version, string changelog)
            {
                this.Version = version;
                this.Changelog = changelog;
            }
        }    
    }
}
