using System;
using System.DirectoryServices.ActiveDirectory;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    /// <summary>
    /// Looks for a directory server: the current domain, else the DNS domain of the user's logon
    /// or of this computer answering on the LDAP port. Closes with OK and the fields set when one
    /// is found, with No otherwise.
    /// </summary>
    public partial class ConnectionDetectForm : Form
    {
        public string domainName;
        public bool userCurrentDomain;
        public string serverName;

        public ConnectionDetectForm()
        {
            InitializeComponent();
        }

        private void ConnectionDetectForm_Shown(object sender, EventArgs e)
        {
            new Thread(Detect) { IsBackground = true }.Start();
        }

        private void Detect()
        {
            DialogResult result = DialogResult.No;
            try
            {
                using (Domain domain = Domain.GetCurrentDomain())
                {
                    domainName = domain.Name;
                    userCurrentDomain = true;
                    result = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // Not in a domain, or no System.DirectoryServices.ActiveDirectory (Mono).
                ExceptionHelperLog.Log(ex, "Connection detect - current domain.");
                foreach (string name in new string[] { Environment.GetEnvironmentVariable("USERDNSDOMAIN"), IPGlobalProperties.GetIPGlobalProperties().DomainName })
                {
                    if (!string.IsNullOrEmpty(name) && ADHelper.IsServerReachable(name))
                    {
                        domainName = name;
                        serverName = name;
                        result = DialogResult.OK;
                        break;
                    }
                }
            }
            BeginInvoke(new Action(() => DialogResult = result));
        }
    }
}
