using System;
using System.Windows.Forms;
using ADFastReporterLib;

namespace ADFastReporter
{
    static class Program
    {
        /// <summary>
        /// The Getting Started guide opens before the main window unless the user has hidden it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (!Options.HideGettingStarted)
            {
                using (GettingStartedForm f = new GettingStartedForm())
                {
                    f.ShowDialog();
                }
            }

            MainForm form = new MainForm();
            // MainForm_Load, attached first, sets Exit when loading fails; the program then ends.
            form.Load += (sender, e) =>
            {
                if (form.Exit)
                {
                    form.Close();
                }
            };
            Application.Run(form);
        }
    }
}
