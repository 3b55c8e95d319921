/*
 * Code-behind for the container parameter view; it only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.FilterValueControls;

public partial class ContainerActionParamControl : UserControl
    {
        public ContainerActionParamControl()
        {
            InitializeComponent();
        }
    }
