using System.Windows.Forms;

namespace ADFastReporter
{
    /// <summary>
    /// Asks for the password of the connection's user when none is saved.
    /// </summary>
    public partial class PasswordForm : Form
    {
        public string UserName
        {
            set { userTextBox.Text = value; }
        }

        public string Password
        {
            get { return passwordTextBox.Text; }
        }

        public PasswordForm()
        {
            InitializeComponent();
        }
    }
}
