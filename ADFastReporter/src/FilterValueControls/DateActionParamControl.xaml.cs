/*
 * Code-behind for the date parameter view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ADFastReporter.FilterValueControls;

public partial class DateActionParamControl : UserControl
    {
        public DateActionParamControl()
        {
            InitializeComponent();
        }
    }
