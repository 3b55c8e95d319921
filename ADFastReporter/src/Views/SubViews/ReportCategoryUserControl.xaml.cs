/*
 * Lets a ReportCategoryViewModel clear two text boxes through events, and trims the report form
 * tree's context menu. Once the DataContext is that view model, its two clean events are hooked to
 * handlers that empty the selected field and selected display field boxes. When a tree node's menu
 * opens, root-level nodes get no menu and built-in report forms hide their edit and delete items.
 */
using ADFastReporter.Models;
using ADFastReporter.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.TreeView;

namespace ADFastReporter.Views.SubViews
{
    /// <summary>
    /// Interaction logic for ReportCategoryUserControl.xaml
    /// </summary>
    public partial class ReportCategoryUserControl : UserControl
    {
        public ReportCategoryUserControl()
        {
            InitializeComponent();
        }

        private void ReportCategoryUserControl_OnCleanSelectedDisplayField(object sender, EventArgs e)
        {
            selectedDisplayFieldTextBox.Clear();
        }

        private void ReportCategoryUserControl_OnCleanSelectedField(object sender, EventArgs e)
        {
            selectedFieldTextBox.Clear();
        }

        private void reportFormsTree_ItemContextMenuOpening(object sender, ItemContextMenuOpeningEventArgs e)
        {
            // Level 0 is the tree's root level, so cancelling here shows no menu for root nodes.
            if (e.MenuInfo.Node.Level == 0)
            {
                e.Cancel = true;
            }
            // Visibility is changed only for ReportForm nodes, so other nodes keep the item
            // visibility left from the last menu opened.
            if (e.MenuInfo.Node.Content is ReportForm)
            {
                var selectedReportForm = (ReportForm)e.MenuInfo.Node.Content;
                editMenuItem.Visibility = selectedReportForm.IsBuiltInReportForm ? Visibility.Collapsed : Visibility.Visible;
                deleteMenuItem.Visibility = selectedReportForm.IsBuiltInReportForm ? Visibility.Collapsed : Visibility.Visible;
                // The separator follows the delete item, so it hides whenever delete is hidden.
                separatorDeleteItem.Visibility = deleteMenuItem.Visibility;
            }
        }

        private void selectedDisplayFieldTextBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The view model's events are subscribed each time the DataContext changes to a
            // ReportCategoryViewModel.
            if (DataContext is ReportCategoryViewModel)
            {
                ((ReportCategoryViewModel)DataContext).OnCleanSelectedField += ReportCategoryUserControl_OnCleanSelectedField;
                ((ReportCategoryViewModel)DataContext).OnCleanSelectedDisplayField += ReportCategoryUserControl_OnCleanSelectedDisplayField;
            }
        }
    }
}
