// A stand-in for the paid Syncfusion controls, written from the project's calls:
// SfTextBoxExt is a WPF TextBox that shows its watermark while it is empty.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Controls.Input
{
    public class SfTextBoxExt : TextBox
    {
        private string watermark;

        public string Watermark
        {
            get => watermark;
            set
            {
                watermark = value;
                ShowWatermark();
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            ShowWatermark();
        }

        private void ShowWatermark()
        {
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(watermark))
            {
                Background = new VisualBrush(new TextBlock { Text = watermark, Foreground = Brushes.Gray, Margin = new Thickness(3, 0, 0, 0) })
                {
                    AlignmentX = AlignmentX.Left,
                    Stretch = Stretch.None
                };
            }
            else
            {
                ClearValue(BackgroundProperty);
            }
        }
    }
}
