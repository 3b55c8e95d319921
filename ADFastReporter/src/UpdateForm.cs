using System.Windows.Forms;

namespace ADFastReporter
{
    /// <summary>
    /// Tells of a newer version found by the update check, with its changelog.
    /// </summary>
    public partial class UpdateForm : Form
    {
        public UpdateForm()
        {
            InitializeComponent();
        }

        public void Setup(string version, string changelog)
        {
            versionLabel.Text = "AD FastReporter " + version + " is available.";
            changelogTextBox.Text = changelog;
        }
    }
}
