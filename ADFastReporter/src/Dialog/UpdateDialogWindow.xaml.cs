/*
 * WPF window whose constructor only loads its XAML layout, adding no behaviour.
 */
using System.Windows;

namespace ADFastReporter.Dialog {

    public partial class UpdateDialogWindow : Window {
        public UpdateDialogWindow()
        {
            InitializeComponent();
        }
    }
}
