/*
 * WPF user control whose constructor loads the layout defined in its XAML markup.
 */
using System.Windows.Controls;

namespace ADFastReporter.Views.SubViews;

public partial class ChartsUserControl : UserControl
{
    public ChartsUserControl()
    {
        // Builds the control's content from the XAML; without this call it stays empty.
        InitializeComponent();
    }
}
