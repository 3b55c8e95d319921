using System.Windows;

namespace ADFastReporter.Dialog
{
    /// <summary>
    /// Interaction logic for EditReportNameDialogWindow.xaml
    /// </summary>
    public partial class EditReportNameDialogWindow : Window
    {
        /// <summary>
        /// The view model comes from the locator in the XAML.
        /// </summary>
        public EditReportNameDialogWindow()
        {
            InitializeComponent();
        }
    }
}
