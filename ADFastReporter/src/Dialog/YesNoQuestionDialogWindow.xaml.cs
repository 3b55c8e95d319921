/*
 * Code-behind for a WPF window whose only work is building the layout declared in its XAML.
 */
using System.Windows;

namespace ADFastReporter.Dialog {
    /// <summary>
    /// YesNoQuestionDialogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class YesNoQuestionDialogWindow : Window {
        public YesNoQuestionDialogWindow()
        {
            InitializeComponent();
        }
    }
}
