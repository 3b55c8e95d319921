/*
 * Code-behind that turns a double-click on the tasks grid into the view model's edit command,
 * passing the hosting window.
 */
using ADFastReporter.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ADFastReporter.Views.SubViews;
public partial class TasksUserControl : UserControl
{
    public TasksUserControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Assumes DataContext is a TasksViewModel; the cast fails otherwise.
    /// </summary>
    private void SfDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        ((TasksViewModel)DataContext).EditCmd.Execute(Window.GetWindow(this));
    }
}
