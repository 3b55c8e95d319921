/*
 * Code-behind for the credentials dialog window; it only loads the components defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.Dialog
{
    /// <summary>
    /// Interaction logic for CredentialsDialogWindow.xaml
    /// </summary>
    public partial class CredentialsDialogWindow : Window
    {
        public CredentialsDialogWindow()
        {
            
            InitializeComponent();
        }
    }
}
