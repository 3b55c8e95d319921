/*
 * Holds a container's distinguished name as a filter parameter value. The browse command opens the
 * container selection dialog with the current Connection and copies a selected path into
 * ParamValue only when the dialog returns Save.
 */
using ADFastReporter.Dialog;
using ADFastReporter.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace ADFastReporter.FilterValueControls
{
    public partial class ContainerActionParamViewModel : ObservableObject
    {
        private readonly IDialogFacade _dialog;

        [ObservableProperty] private string paramValue;

        public Connection Connection { get; set; }

        public ContainerActionParamViewModel(IDialogFacade dialogFacade)
        {
            _dialog = dialogFacade;
        }

        /// <summary>
        /// Generated as BrowseContainerCommand. Its parameter is cast straight to Window, so
        /// anything other than a Window or null throws InvalidCastException. Connection should be
        /// set first, because it is passed to the dialog.
        /// </summary>
        [RelayCommand]
        private void BrowseContainer(object owner)
        {
            var result = _dialog.ShowSelectContainerDialog((System.Windows.Window)owner, Connection, true);

            if (result.DialogResult == DialogResult.Save)
            {
                // Only the first selected path is used; any further selections are ignored.
                ParamValue = result.Paths[0].DistinguishedName;
            }
        }
    }
}
