/*
 * Code-behind for the fields customization dialog window; it just loads its XAML markup.
 */
using System.Windows;

namespace ADFastReporter.Dialog;

public partial class CustomizeFieldsDialogWindow : Window
{
    public CustomizeFieldsDialogWindow()
    {
        InitializeComponent();
    }
}
