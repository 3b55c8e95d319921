/*
 * Code-behind for a WPF dialog window whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace ADFastReporter.Dialog
{
    /// <summary>
    /// TaskDialogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TaskDialogWindow : Window
    {
        public TaskDialogWindow()
        {
            InitializeComponent();
        }

    }
}
