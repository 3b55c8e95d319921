using System.Diagnostics;
using System.Windows.Forms;

namespace ADFastReporter
{
    /// <summary>
    /// Product name, version and the edition in use.
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(typeof(AboutForm).Assembly.Location);
            versionLabel.Text = "Version " + fvi.FileVersion;
        }
    }
}
