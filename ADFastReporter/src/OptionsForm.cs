/*
 * An options dialog that copies values from the shared Options store into its controls when it
 * loads, and writes them back when Save is clicked. SMTP values are saved only after ValidateSMTP
 * passes, or cleared as a group when the server name is empty. The DN format radio buttons map to
 * the integers 1, 2 and 3. The test-message button builds email settings from the current, unsaved
 * control values and sends through EmailHelper after asking for recipients. Errors during load and
 * save are logged and shown, and the dialog stays open.
 */
using System;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    public partial class OptionsForm : Form
    {
        public OptionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If DNFormat holds anything other than 1, 2 or 3, no DN radio button is checked.
        /// </summary>
        private void OptionsForm_Load(object sender, EventArgs e)
        {
            try
            {
                noReportLogcheckBox.Checked = Options.NoReportLog;

                int dnIndex = Options.DNFormat;
                switch(dnIndex)
                {
                    case 1:
                        dnRawRB.Checked = true;
                        break;
                    case 2:
                        dnCNRB.Checked = true;
                        break;
                    case 3:
                        dnCNContainerRB.Checked = true;
                        break;
                }
                doneDialogCheckBox.Checked = Options.OpenInTableView;
                useGCCheckBox.Checked = Options.UseGCUniversalGroups;

                smtpServerTextBox.Text = Options.SMTPServer;
                smtpPortTextBox.Text = Options.SMTPServerPort;
                sslCheckBox.Checked = Options.SMTPServerUseSSL;
                mailFromTextBox.Text = Options.SMTPEmailFrom;
                string smtpUsername = Options.SMTPUserName;
                // Setting this to true raises reqAuthCheckBox_CheckedChanged, which clears both
                // credential boxes. The username and password must therefore be assigned after
                // this line, or the stored values would be wiped.
                reqAuthCheckBox.Checked = !String.IsNullOrEmpty(smtpUsername);
                smtpUserTextBox.Text = smtpUsername;
                smtpPassTextBox.Text = Options.SMTPUserPass;
                defaultEmailTextBox.Text = Options.SMTPDefaultEmailRecipient;

                DBLocationTextBox.Text = Options.DBLocation;
            }
            catch(Exception exc)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(exc, "Option form - read."), false);
            }
        }

        /// <summary>
        /// With an empty server name, every SMTP setting is reset, whatever the other email fields
        /// hold. Otherwise a failed ValidateSMTP returns early, so nothing at all is saved and the
        /// dialog stays open.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(smtpServerTextBox.Text))
                {
                    if (!ValidateSMTP())
                        return;
                    Options.SMTPServer = smtpServerTextBox.Text;
                    Options.SMTPServerPort = smtpPortTextBox.Text;
                    Options.SMTPServerUseSSL = sslCheckBox.Checked;
                    Options.SMTPEmailFrom = mailFromTextBox.Text;
                    // With authentication unchecked, empty credentials are stored, so the next
                    // load leaves the checkbox unchecked.
                    Options.SMTPUserName = reqAuthCheckBox.Checked ? smtpUserTextBox.Text : string.Empty;
                    Options.SMTPUserPass = reqAuthCheckBox.Checked ? smtpPassTextBox.Text : string.Empty;
                    Options.SMTPDefaultEmailRecipient = defaultEmailTextBox.Text;
                }
                else
                {
                    Options.SMTPServer = string.Empty;
                    Options.SMTPServerPort = string.Empty;
                    Options.SMTPServerUseSSL = false;
                    Options.SMTPEmailFrom = string.Empty;
                    Options.SMTPUserName = string.Empty;
                    Options.SMTPUserPass = string.Empty;
                    Options.SMTPDefaultEmailRecipient = string.Empty;
                }

                Options.NoReportLog = noReportLogcheckBox.Checked;
                Options.OpenInTableView = doneDialogCheckBox.Checked;
                Options.UseGCUniversalGroups = useGCCheckBox.Checked;
                
                // Starts at 3, so if no radio button is checked, for example after loading an
                // out-of-range DNFormat, saving stores 3.
                int dnIndex = 3;

                if (dnRawRB.Checked)
                    dnIndex = 1;
                else if (dnCNRB.Checked)
                    dnIndex = 2;

                Options.DNFormat = dnIndex;

                // This is an exact string comparison, so the restart notice appears only when the
                // path text actually differs.
                if(DBLocationTextBox.Text != Options.DBLocation)
                {
                    Options.DBLocation = DBLocationTextBox.Text;
                    MessageBox.Show("You must restart AD FastReporter to apply these changes!",
                        "Restart AD FastReporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // The save button has no DialogResult of its own, so this assignment is what
                // closes the modal dialog. Validation failures and exceptions skip it and keep the
                // form open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(exc, "Option form - save."), false);
            }
        }

        /// <summary>
        /// Checks only that the port and sender fields are non-empty, and reports the first one
        /// missing. A non-numeric port such as "abc" passes here and is saved as text.
        /// </summary>
        private bool ValidateSMTP()
        {
            if (String.IsNullOrEmpty(smtpPortTextBox.Text))
            {
                MessageBox.Show("Please fill in SMTP server port!", "Validation", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
            if (String.IsNullOrEmpty(mailFromTextBox.Text))
            {
                MessageBox.Show("Please fill in email sender's address!",
                    "Validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike Save, this requires a server name. The port must also parse as Int32: "587"
        /// passes, while "25a" stops with a message.
        /// </summary>
        private void mailTestButton_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(smtpServerTextBox.Text))
            {
                if (!ValidateSMTP())
                    return;
            }
            else
            {
                MessageBox.Show("Please fill in SMTP server address!",
                    "Validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            int port;
            if (!Int32.TryParse(smtpPortTextBox.Text, out port))
            {
                MessageBox.Show("Please fill in a valid SMTP server port!",
                    "Validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            EmailHelper.EmailSettings settings = new EmailHelper.EmailSettings();
            settings.SMTPAddress = smtpServerTextBox.Text;
            settings.Port = port;
            settings.SSL = sslCheckBox.Checked;
            settings.Username = smtpUserTextBox.Text;
            settings.PasswordCrypted = smtpPassTextBox.Text;
            settings.FromEmail = mailFromTextBox.Text;

            string emailTo = string.Empty;
            string emailCC = string.Empty;
            string emailSubject = string.Empty;
            string emailMessage = string.Empty;

            // The recipient dialog is prefilled with the default recipient and a fixed subject and
            // body. If it is cancelled, emailTo stays empty and nothing is sent.
            using (EmailToAddress emailToAddress = new EmailToAddress())
            {
                emailToAddress.Setup(defaultEmailTextBox.Text, emailCC, "Test message",
                    "This is test message from AD FastReporter.", false);
                if (emailToAddress.ShowDialog() == DialogResult.OK)
                {
                    emailTo = emailToAddress.EmailTo;
                    emailCC = emailToAddress.EmailCC;
                    emailSubject = emailToAddress.EmailSubject;
                    emailMessage = emailToAddress.EmailMessage;
                }
            }

            if (!String.IsNullOrEmpty(emailTo))
            {
                // SendEmail is called directly and its bool result checked, so the button stays
                // disabled and relabelled until it returns. Only success shows a message, and the
                // button is restored in both cases.
                mailTestButton.Enabled = false;
                mailTestButton.Text = "Sending...";
                if (EmailHelper.SendEmail(settings, emailTo, emailCC, emailSubject, emailMessage, null, null))
                {
                    MessageBox.Show("Test message sent successfully. Please check recipient mailbox.", "Message sent",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                mailTestButton.Enabled = true;
                mailTestButton.Text = "Test message";
            }
        }

        /// <summary>
        /// Enables the credential boxes to match the checkbox. Checking it also empties them, so
        /// switching authentication on always starts from blank fields.
        /// </summary>
        private void reqAuthCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            smtpUserTextBox.Enabled = reqAuthCheckBox.Checked;
            smtpPassTextBox.Enabled = reqAuthCheckBox.Checked;
            if (reqAuthCheckBox.Checked)
            {
                smtpUserTextBox.Text = "";
                smtpPassTextBox.Text = "";
            }
        }

        /// <summary>
        /// Only a non-blank chosen path is copied into the text box. It is stored only when Save is
        /// clicked.
        /// </summary>
        private void DBLocationButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if(dlg.ShowDialog() == DialogResult.OK &&
                    !String.IsNullOrWhiteSpace(dlg.FileName))
                {
                    DBLocationTextBox.Text = dlg.FileName;
                }
            }
        }
    }
}
