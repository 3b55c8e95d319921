/*
 * Code-behind for a string parameter control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.FilterValueControls;

public partial class StringActionParamControl : UserControl
{
    public StringActionParamControl()
    {
        InitializeComponent();
    }
}
