// A stand-in for the paid Syncfusion controls, written from the project's calls:
// ButtonAdv is a WPF Button showing its small icon and label; SplitButtonAdv adds an arrow that
// opens its drop-down menu.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Syncfusion.Windows.Tools.Controls
{
    /// <summary>
    /// This stub has only Small and Normal; Syncfusion's SizeMode also has Large, which shows a
    /// large icon with the label.
    /// </summary>
    public enum SizeMode
    {
        Small,
        Normal
    }

    public class ButtonAdv : Button
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            nameof(Label), typeof(string), typeof(ButtonAdv), new PropertyMetadata(null, OnLookChanged));

        public static readonly DependencyProperty SmallIconProperty = DependencyProperty.Register(
            nameof(SmallIcon), typeof(ImageSource), typeof(ButtonAdv), new PropertyMetadata(null, OnLookChanged));

        public static readonly DependencyProperty SizeModeProperty = DependencyProperty.Register(
            nameof(SizeMode), typeof(SizeMode), typeof(ButtonAdv), new PropertyMetadata(SizeMode.Normal, OnLookChanged));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public ImageSource SmallIcon
        {
            get => (ImageSource)GetValue(SmallIconProperty);
            set => SetValue(SmallIconProperty, value);
        }

        public SizeMode SizeMode
        {
            get => (SizeMode)GetValue(SizeModeProperty);
            set => SetValue(SizeModeProperty, value);
        }

        private static void OnLookChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ButtonAdv)d).Content = ((ButtonAdv)d).CreateContent();
        }

        // Small shows the icon only; Normal shows the icon and the label.
        protected virtual StackPanel CreateContent()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            if (SmallIcon != null)
            {
                panel.Children.Add(new Image { Source = SmallIcon, Width = 16, Height = 16 });
            }
            if (SizeMode != SizeMode.Small && Label != null)
            {
                panel.Children.Add(new TextBlock { Text = Label, Margin = new Thickness(SmallIcon != null ? 4 : 0, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            }
            return panel;
        }
    }

    [ContentProperty(nameof(DropDownMenu))]
    public class SplitButtonAdv : ButtonAdv
    {
        private DropDownMenuGroup dropDownMenu;

        public DropDownMenuGroup DropDownMenu
        {
            get => dropDownMenu;
            set
            {
                dropDownMenu = value;
                Content = CreateContent();
            }
        }

        protected override StackPanel CreateContent()
        {
            StackPanel panel = base.CreateContent();
            // The arrow is a button of its own, so a click on it opens the menu and does not raise Click.
            Button arrow = new Button { Content = "\u25BE", Margin = new Thickness(4, 0, 0, 0), Padding = new Thickness(2, 0, 2, 0), Background = Brushes.Transparent, BorderBrush = Brushes.Transparent };
            arrow.Click += (sender, e) =>
            {
                if (dropDownMenu != null)
                {
                    dropDownMenu.PlacementTarget = this;
                    dropDownMenu.IsOpen = true;
                }
                e.Handled = true;
            };
            panel.Children.Add(arrow);
            return panel;
        }
    }

    public class DropDownMenuGroup : ContextMenu
    {
    }

    public class DropDownMenuItem : MenuItem
    {
    }
}

namespace Syncfusion.Windows.Shared
{
    /// <summary>
    /// This stub has only two members; Syncfusion's DateTimePattern also offers others, such as
    /// LongDate and FullDateTime.
    /// </summary>
    public enum DateTimePattern
    {
        ShortDate,
        CustomPattern
    }
}
