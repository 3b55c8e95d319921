// A stand-in for the paid Syncfusion controls, written from the project's calls:
// SfTreeView is a WPF TreeView whose context menu opens on items only, after ItemContextMenuOpening
// has told the handler which node (its level and its item) the menu is for; that item becomes the
// selected one. Like Syncfusion's, its SelectedItem can be bound; it follows the item the user selects.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.TreeView
{
    public class TreeViewNode
    {
        public int Level { get; init; }

        public object Content { get; init; }
    }

    public class ItemContextMenuInfo
    {
        public TreeViewNode Node { get; init; }
    }

    public class ItemContextMenuOpeningEventArgs : CancelEventArgs
    {
        public ItemContextMenuInfo MenuInfo { get; init; }
    }

    public class SfTreeView : System.Windows.Controls.TreeView
    {
        public event System.EventHandler<ItemContextMenuOpeningEventArgs> ItemContextMenuOpening;

        public static new readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(SfTreeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public new object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            SetCurrentValue(SelectedItemProperty, e.NewValue);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);
            DependencyObject source = e.OriginalSource as DependencyObject;
            while (source != null && !(source is TreeViewItem))
            {
                source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            }
            if (!(source is TreeViewItem item))
            {
                e.Handled = true;
                return;
            }
            int level = 0;
            for (ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(item); parent is TreeViewItem; parent = ItemsControl.ItemsControlFromItemContainer(parent))
            {
                level++;
            }
            ItemContextMenuOpeningEventArgs args = new ItemContextMenuOpeningEventArgs
            {
                MenuInfo = new ItemContextMenuInfo
                {
                    Node = new TreeViewNode { Level = level, Content = ItemsControl.ItemsControlFromItemContainer(item).ItemContainerGenerator.ItemFromContainer(item) }
                }
            };
            ItemContextMenuOpening?.Invoke(this, args);
            e.Handled = args.Cancel;
            if (!args.Cancel)
            {
                // The menu's commands act on the selected item, so the item it opens for is selected.
                item.IsSelected = true;
            }
        }
    }
}
