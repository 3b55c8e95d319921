/*
 * Code-behind for the distinguished-name parameter view; it only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid;

namespace ADFastReporter.FilterValueControls;

public partial class DNActionParamControl : UserControl
    {

        public DNActionParamControl()
        {
            InitializeComponent();
        }
    }
