/*
 * Modal dialog that collects recipient, CC, subject and message for an email and exposes them
 * through four properties once the user confirms. Setup fills the fields and is meant to be called
 * before ShowDialog. The CC, subject and message properties are written only by a successful Send,
 * so after Cancel they keep whatever they held before.
 */
using System;
using System.Windows.Forms;

namespace ADFastReporter
{
    public partial class EmailToAddress : Form
    {
        public string EmailTo { get; set; }
        public string EmailCC { get; set; }
        public string EmailSubject { get; set; }
        public string EmailMessage { get; set; }

        public EmailToAddress()
        {
            InitializeComponent();
        }

        private void okSendButton_Click(object sender, EventArgs e)
        {
            this.EmailTo = emailComboBox.Text;
            // EmailTo has already taken the empty text here; the form stays open because
            // DialogResult is left unset.
            if (string.IsNullOrEmpty(this.EmailTo))
            {
                MessageBox.Show("Email address is empty. Please fill in the e-mail address.", "Email empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            this.EmailCC = ccTextBox.Text;
            this.EmailSubject = subjectTextBox.Text;
            this.EmailMessage = messageTextBox.Text;
            this.DialogResult= DialogResult.OK;
        }

        private void EmailToAddress_Load(object sender, EventArgs e)
        {
            emailComboBox.Focus();
        }

        public void Setup(string defaultEmail, string emailCC, string subject, string message, bool customize = false)
        {
            // Clear items in the combo box
            emailComboBox.Items.Clear();
            // Only the default address is offered in the list; with none, the combo box starts
            // empty but still accepts a typed address.
            if (!string.IsNullOrEmpty(defaultEmail))
            {
                emailComboBox.Items.Add(defaultEmail);
                emailComboBox.SelectedItem = defaultEmail;
            }

            ccTextBox.Text = emailCC;
            subjectTextBox.Text = subject;
            messageTextBox.Text = message;

            if (customize)
            {
                okSendButton.Text = "OK";
            }
        }
    }
}
