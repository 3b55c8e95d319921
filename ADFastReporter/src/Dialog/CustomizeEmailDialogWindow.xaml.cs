/*
 * Code-behind for the email customization dialog window; it just loads its XAML markup.
 */
using System.Windows;

namespace ADFastReporter.Dialog;

public partial class CustomizeEmailDialogWindow : Window
{
    public CustomizeEmailDialogWindow()
    {
        InitializeComponent();
    }
}
