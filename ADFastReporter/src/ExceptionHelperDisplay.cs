/*
 * Extension methods that show an exception in a message box and return the same exception, so the
 * call can be chained after logging, as the forms here do with ExceptionHelperLog.Log.
 */
using System;
using System.Windows.Forms;

namespace ADFastReporter
{
    public static class ExceptionHelperDisplay
    {
        internal static Exception Display(this Exception ex, string msg = null, MessageBoxIcon img = MessageBoxIcon.Error)
        {
            // The caption is empty, and a supplied msg replaces the exception text entirely.
            MessageBox.Show((msg != null ? msg : ex.Message), "", MessageBoxButtons.OK, img);
            return ex;
        }

        internal static Exception DisplaySorry(this Exception ex, bool top = true)
        {
            // Show a sorry.
            if (top)
            {
                // With top set, DefaultDesktopOnly shows the box on the active desktop; the calls
                // shown in this program pass false and get the plain overload below.
                MessageBox.Show("Sorry, something went wrong. :(" + Environment.NewLine + "Please contact support@vendor.example and we will solve this problem." +
                    Environment.NewLine + Environment.NewLine + "More details: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
            else
            {
                MessageBox.Show("Sorry, something went wrong. :(" + Environment.NewLine + "Please contact support@vendor.example and we will solve this problem." +
                    Environment.NewLine + Environment.NewLine + "More details: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ex;
        }
    }
}
