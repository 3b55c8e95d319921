/*
 * Code-behind for a WPF dialog window that handles a list-box double-click by running the view
 * model's select command, passing the window as the command parameter.
 */
using System.Windows;
using System.Windows.Input;

namespace ADFastReporter.Dialog;

public partial class ADObjectSelectDialogWindow : Window
{
    public ADObjectSelectDialogWindow()
    {
        this.InitializeComponent();
    }
    
    private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // The cast throws if DataContext has not been set to an ADObjectSelectDialogViewModel.
        ADObjectSelectDialogViewModel vm = (ADObjectSelectDialogViewModel)DataContext;

        vm.SelectItemCommand.Execute(Window.GetWindow(this));
    }
}
