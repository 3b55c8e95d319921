// A stand-in for the paid Syncfusion controls, written from the project's calls:
// TreeViewAdv is a WPF TreeView raising LoadOnDemand when an item is expanded, with a bindable
// SelectedTreeItem that follows the item the user selects; TabControlExt is a
// WPF TabControl raising SelectedItemChangedEvent when its selection changes.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls
{
    public class LoadonDemandEventArgs : EventArgs
    {
        public LoadonDemandEventArgs(TreeViewItem treeViewItem)
        {
            TreeViewItem = treeViewItem;
        }

        public TreeViewItem TreeViewItem { get; }
    }

    public class TreeViewAdv : TreeView
    {
        public event EventHandler<LoadonDemandEventArgs> LoadOnDemand;

        public static readonly DependencyProperty SelectedTreeItemProperty = DependencyProperty.Register(
            nameof(SelectedTreeItem), typeof(object), typeof(TreeViewAdv), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object SelectedTreeItem
        {
            get => GetValue(SelectedTreeItemProperty);
            set => SetValue(SelectedTreeItemProperty, value);
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            SetCurrentValue(SelectedTreeItemProperty, e.NewValue);
        }

        public TreeViewAdv()
        {
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler((sender, e) =>
            {
                if (e.OriginalSource is TreeViewItem item)
                {
                    LoadOnDemand?.Invoke(this, new LoadonDemandEventArgs(item));
                }
            }));
        }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object oldSelectedItem)
        {
            OldSelectedItem = oldSelectedItem;
        }

        public object OldSelectedItem { get; }
    }

    public class TabControlExt : TabControl
    {
        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChangedEvent;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedItemChangedEvent?.Invoke(this, new SelectedItemChangedEventArgs(e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null));
        }
    }
}
