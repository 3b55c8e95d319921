/*
 * Supplies dialog view models with generated Save and Cancel commands. Each command runs the
 * SaveData or CancelData hook. Only if that hook returns true does the command store
 * PositiveResult or NegativeResult in UserDialogResult and close the window passed as the command
 * parameter.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Windows;

namespace ADFastReporter.Dialog
{
    public partial class DialogViewModelBase : ObservableObject
    {
        internal readonly ILogger<DialogViewModelBase> _log;
        public DialogResult UserDialogResult { get; set; }
        [ObservableProperty]
        private string dialogTitle = "Dialog";
        /// <summary>
        /// These are public fields, so a dialog can change what its commands record.
        /// </summary>
        public DialogResult PositiveResult = DialogResult.Save;
        public DialogResult NegativeResult = DialogResult.Cancel;

        public DialogViewModelBase(ILogger<DialogViewModelBase> logger)
        {
            _log = logger;
        }

        /// <summary>
        /// RelayCommand generates CancelCommand. A parameter that is not a Window throws
        /// InvalidCastException, while null skips closing.
        /// </summary>
        [RelayCommand]
        private void Cancel(object window)
        {
            if (CancelData())
            {
                CloseDialogWithResult((Window)window, NegativeResult);
            }
        }

        [RelayCommand]
        private void Save(object window)
        {
            if (SaveData(window))
            {
                CloseDialogWithResult((Window)window, PositiveResult);
            }
        }

        /// <summary>
        /// Returning false keeps the dialog open and leaves UserDialogResult unchanged.
        /// </summary>
        public virtual bool SaveData(object window)
        {
            return true;
        }

        public virtual bool CancelData()
        {
            return true;
        }

        public virtual void Setup()
        {
        }

        public virtual void CleanUpData()
        {
        }

        public void CloseDialogWithResult(Window dialog, DialogResult result)
        {
            UserDialogResult = result;
            if(dialog != null)
            {
                // Setting DialogResult closes a window opened with ShowDialog. The value true is
                // always used, and the real outcome travels in UserDialogResult.
                dialog.DialogResult = true;
            }
        }
    }
}
