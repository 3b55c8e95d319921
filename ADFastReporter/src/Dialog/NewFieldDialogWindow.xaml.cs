/*
 * Code-behind that only builds the dialog's markup-declared controls when constructed.
 */
using System.Windows;

namespace ADFastReporter.Dialog
{
    public partial class NewFieldDialogWindow : Window
    {
        public NewFieldDialogWindow()
        {
            InitializeComponent();
        }
    }
}
