/*
 * Shows a scrolling walkthrough dialog that the user can turn off: closing it with the checkbox
 * ticked sets the shared HideGettingStarted option, and on load an option already set ticks and
 * hides that checkbox.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;

namespace ADFastReporter
{
    public partial class GettingStartedForm : Form
    {
        public GettingStartedForm()
        {
            InitializeComponent();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // Leaving the box unticked keeps the option as it was; this handler never sets it back
            // to false.
            if (dontShowCheckBox.Checked)
            {
                ADFastReporterLib.Options.HideGettingStarted = true;
            }

            this.Close();
        }

        private void GettingStartedForm_Load(object sender, EventArgs e)
        {
            if (ADFastReporterLib.Options.HideGettingStarted)
            {
                this.dontShowCheckBox.Checked = true;
                this.dontShowCheckBox.Visible = false;
            }
        }

        private void emailLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("mailto:support@reporter-help.example");
        }

    }
}
