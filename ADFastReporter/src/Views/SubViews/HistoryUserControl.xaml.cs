/*
 * Keeps a history grid's buttons in step with the rows selected in a HistoryViewModel. On each
 * selection change it asks the load and delete commands to re-check whether they can run, then
 * rewrites both button labels from the view model's selection list. A double click on the grid
 * runs the load command when it is allowed.
 */
using ADFastReporter.Models;
using ADFastReporter.ViewModels;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.UI.Xaml.TreeView;
using Syncfusion.UI.Xaml.Grid;
using CommunityToolkit.Mvvm.Input;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for HistoryUserControl.xaml
    /// </summary>
    public partial class HistoryUserControl : UserControl
    {
        public HistoryUserControl()
        {
            InitializeComponent();
        }

        private void SfDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The CanExecute check stops a double click from loading when the command is disabled.
            // This cast assumes the DataContext is a HistoryViewModel.
            if (((HistoryViewModel)DataContext).LoadReportHistoryCommand.CanExecute(null))
            {
                ((HistoryViewModel)DataContext).LoadReportHistoryCommand.Execute(null);
            }
        }

        private void SfDataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // Both commands are re-queried on every selection change, so bound buttons enable or
            // disable to match the new selection.
            if (DataContext != null && DataContext is HistoryViewModel)
            {
                ((HistoryViewModel)DataContext).LoadReportHistoryCommand.NotifyCanExecuteChanged();
                ((HistoryViewModel)DataContext).DeleteReportHistoryCommand.NotifyCanExecuteChanged();
                if (((HistoryViewModel)DataContext).SelectedReportHistoryList != null && ((HistoryViewModel)DataContext).SelectedReportHistoryList.Count > 0)
                {
                    // The load label names the last selected item. For example, with three rows
                    // selected it shows the third one's form name and creation time.
                    var item = (Report)((HistoryViewModel)DataContext).SelectedReportHistoryList.Last();
                    loadBtn.Label = "Load '" + item.ReportForm.Name + " - " + item.Created.ToString() + "'";
                    // A count of 1 gives "Delete 1 record" and a count of 3 gives "Delete 3
                    // records".
                    deleteBtn.Label = "Delete " + ((HistoryViewModel)DataContext).SelectedReportHistoryList.Count.ToString() +
                        (((HistoryViewModel)DataContext).SelectedReportHistoryList.Count > 1 ? " records" : " record");
                }
                else
                {
                    // With no selection, or a null list, both labels fall back to plain text.
                    loadBtn.Label = "Load";
                    deleteBtn.Label = "Delete";
                }
            }
        }
    }
}
