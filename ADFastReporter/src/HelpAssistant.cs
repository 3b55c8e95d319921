/*
 * Opens the help file named by HelpFile through the WinForms Help class, with no parent control.
 */
using System.Windows.Forms;

namespace ADFastReporter
{
    public class HelpAssistant
    {
        public static string HelpFile
        {
            get { return "ADFastReporter.chm"; }
        }

        public static void ShowHelp()
        {
            Help.ShowHelp(null, HelpFile);
        }
    }
}
