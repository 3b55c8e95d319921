/*
 * Forwards a tree view's load-on-demand event to the view model's command for loading child nodes.
 */
using System.Windows;
using Syncfusion.Windows.Tools.Controls;

namespace ADFastReporter.Dialog
{
    public partial class SelectContainerDialogWindow : Window
    {
        public SelectContainerDialogWindow()
        {
            InitializeComponent();
        }

        private void TreeViewAdv_LoadOnDemand(object sender, LoadonDemandEventArgs args)
        {
            // Selects the expanding item first, because the command runs with a null argument and
            // so receives no node itself.
            args.TreeViewItem.IsSelected = true;
            ((SelectContainerDialogViewModel)DataContext).LoadChildsCommand.Execute(null);
        }
    }
}
