/*
 * Code-behind for the combo-box parameter view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ADFastReporter.FilterValueControls;

public partial class ComboBoxActionParamControl : UserControl
    {
        public ComboBoxActionParamControl()
        {
            InitializeComponent();
        }
    }
