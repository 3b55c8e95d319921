/*
 * Opens each dialog of the application modally and turns the state of its view model into a result
 * object for the caller. Every Show method runs the same steps: create the window, set its owner,
 * push the title and inputs into the view model in the window's DataContext, reset
 * UserDialogResult to Undefined, block in ShowDialog, then read the result and any outputs back
 * from that same view model. The casts assume that each window's DataContext already holds the
 * matching view model type once the window is constructed. The only state kept here is the logger.
 */
using ADFastReporter.FilterValueControls;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ADFastReporter.Dialog
{
    public class DialogFacade : IDialogFacade
    {
        /// <summary>
        /// Only the connection, container and group dialog methods write debug traces through this
        /// logger.
        /// </summary>
        private readonly ILogger<DialogFacade> _log;

        public DialogFacade(ILogger<DialogFacade> logger)
        {
            _log = logger;
        }

        /// <summary>
        /// The negative button is made visible and the positive button is labelled Yes. The caller
        /// gets back whatever result the dialog's commands recorded, or Undefined if the window was
        /// closed some other way.
        /// </summary>
        public DialogResultBase ShowYesNoQuestionDialog(Window owner, string title, string question)
        {
            YesNoQuestionDialogWindow win = new();
            // A null owner falls back to the application's main window, so the modal dialog is
            // still owned by a window of the application. Every method below repeats this choice.
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            (win.DataContext as YesNoQuestionDialogViewModel).DialogTitle = title;
            (win.DataContext as YesNoQuestionDialogViewModel).Message = question;
            (win.DataContext as YesNoQuestionDialogViewModel).ShowNegative = Visibility.Visible;
            (win.DataContext as YesNoQuestionDialogViewModel).PositiveLabel = "Yes";
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            // UserDialogResult is reset to Undefined just before this call because only
            // CloseDialogWithResult sets it. If the user closes the window without the Save or
            // Cancel command, the caller sees Undefined rather than an older value. ShowDialog
            // blocks until the window closes.
            win.ShowDialog();
            return new DialogResultBase()
            {
                DialogResult = (win.DataContext as YesNoQuestionDialogViewModel).UserDialogResult,
            };
        }

        /// <summary>
        /// Setup receives both connectionId and clone. Only the dialog result is returned to the
        /// caller.
        /// </summary>
        public DialogResultBase ShowEditConnectionDialog(Window owner, int connectionId, bool clone)
        {
            _log.LogDebug("ShowEditConnectionDialog - call");
            ConnectionDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }

            (win.DataContext as ConnectionDialogViewModel).DialogTitle = "Connection";
            (win.DataContext as ConnectionDialogViewModel).Setup(connectionId, clone);
            // In WPF, PasswordBox.Password is not a bindable dependency property, so the stored
            // password is copied into the box in code. This line reads EditorConnection, so it
            // must come after Setup has run with connectionId and clone.
            win.passwordBox.Password = (win.DataContext as ConnectionDialogViewModel).EditorConnection.Password;
            // The PasswordBox control itself is then passed to UseSelectedDC, so the view model
            // works with the control and not with a copied string.
            _log.LogDebug("ShowEditConnectionDialog.win.DataContext.UseSelectedDC(win.passwordBox)");
            (win.DataContext as ConnectionDialogViewModel).UseSelectedDC(win.passwordBox);
            _log.LogDebug("ShowEditConnectionDialog.win.ShowDialog()");
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new DialogResultBase()
            {
                DialogResult = (win.DataContext as ConnectionDialogViewModel).UserDialogResult,
            };
        }

        /// <summary>
        /// onlyOneLocation is passed on as MoveToOU. Both it and the connection are assigned before
        /// Setup() runs, so Setup sees them. Paths returns SelectedLocations whatever the dialog
        /// result was.
        /// </summary>
        public SelectContainerDialogResult ShowSelectContainerDialog(Window owner, Connection connection, bool onlyOneLocation = false)
        {
            _log.LogDebug("SelectContainerDialogResult - call.");
            SelectContainerDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            (win.DataContext as SelectContainerDialogViewModel).DialogTitle = "Select...";
            (win.DataContext as SelectContainerDialogViewModel).MoveToOU = onlyOneLocation;
            (win.DataContext as SelectContainerDialogViewModel).CurrentConnection = connection;
            (win.DataContext as SelectContainerDialogViewModel).Setup();
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new SelectContainerDialogResult()
            {
                DialogResult = (win.DataContext as SelectContainerDialogViewModel).UserDialogResult,
                Paths = (win.DataContext as SelectContainerDialogViewModel).SelectedLocations
            };
        }

        /// <summary>
        /// The caller's list is copied into a new ObservableCollection, so adding or removing items
        /// in the dialog leaves the list itself unchanged. A null list makes that constructor throw
        /// ArgumentNullException before the window is shown.
        /// </summary>
        public ADObjectSelectResultData ShowSelectGroupDialog(Window owner, List<ADObjectItem> list)
        {
            _log.LogDebug("ShowSelectGroupDialog");
            ADObjectSelectDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            (win.DataContext as ADObjectSelectDialogViewModel).DialogTitle = "Select one object";
            (win.DataContext as ADObjectSelectDialogViewModel).ADObjectList = new ObservableCollection<ADObjectItem>(list);
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            // ObjectDN and ObjectName are read from the view model even when the dialog was
            // cancelled, so DialogResult tells the caller whether they are a real choice.
            return new ADObjectSelectResultData()
            {
                DialogResult = (win.DataContext as ADObjectSelectDialogViewModel).UserDialogResult,
                ObjectDN = (win.DataContext as ADObjectSelectDialogViewModel).ObjectDN,
                ObjectName = (win.DataContext as ADObjectSelectDialogViewModel).ObjectName
            };
        }

        /// <summary>
        /// The view model's CleanUpData hook runs before the title is set and the window is shown.
        /// </summary>
        public NewFieldDialogResultData ShowNewFieldDialog(Window owner)
        {
            NewFieldDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            // This is a direct cast, unlike the as-casts used elsewhere, so a DataContext of
            // another type throws InvalidCastException here, before the window is displayed.
            NewFieldDialogViewModel dialogContext = (NewFieldDialogViewModel)win.DataContext;
            dialogContext.CleanUpData();
            dialogContext.DialogTitle = "New field";
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            // Builds the report-type mask from the view model's type flags. It starts with
            // USERS_TYPE_ID, clears that bit if UserType is false, then ORs in each other type
            // that is set. Example: UserType false, with ComputerType and GroupType true, gives
            // PC_TYPE_ID | GROUPS_TYPE_ID. All flags false gives a mask with no bits set.
            ReportTypes typeOfReport = ReportTypes.USERS_TYPE_ID;
            if (!dialogContext.UserType)
            {
                typeOfReport &= ~ReportTypes.USERS_TYPE_ID;
            }
            if (dialogContext.ComputerType)
            {
                typeOfReport |= ReportTypes.PC_TYPE_ID;
            }
            if (dialogContext.GroupType)
            {
                typeOfReport |= ReportTypes.GROUPS_TYPE_ID;
            }
            if (dialogContext.ExchangeType)
            {
                typeOfReport |= ReportTypes.EX_TYPE_ID;
            }
            if (dialogContext.ContactsType)
            {
                typeOfReport |= ReportTypes.CONTACTS_TYPE_ID;
            }
            if (dialogContext.PrintersType)
            {
                typeOfReport |= ReportTypes.PRINTERS_TYPE_ID;
            }
            if (dialogContext.GPOType)
            {
                typeOfReport |= ReportTypes.GPO_TYPE_ID;
            }
            if (dialogContext.OUType)
            {
                typeOfReport |= ReportTypes.OU_TYPE_ID;
            }
            // The mask is written onto ReportField whatever the dialog result, because this code
            // runs after ShowDialog without checking UserDialogResult. DialogResult is therefore
            // what tells the caller whether NewReportField was confirmed.
            dialogContext.ReportField.ReportType = typeOfReport;
            return new NewFieldDialogResultData()
            {
                DialogResult = dialogContext.UserDialogResult,
                NewReportField = dialogContext.ReportField
            };
        }

        /// <summary>
        /// Setup receives taskId before the window is shown, and only the dialog result comes back.
        /// </summary>
        public DialogResultBase ShowEditTaskDialog(Window owner, int taskId)
        {
            TaskDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }

            (win.DataContext as TaskDialogViewModel).DialogTitle = "Task";
            (win.DataContext as TaskDialogViewModel).Setup(taskId);
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new DialogResultBase()
            {
                DialogResult = (win.DataContext as TaskDialogViewModel).UserDialogResult
            };
        }

        /// <summary>
        /// reportType and displayFields both go to Setup. NewDisplayFields is read back whatever
        /// the result, so the caller checks DialogResult before applying it.
        /// </summary>
        public CustomizeFieldsDialogResult ShowCustomizeFieldsDialog(Window owner, string title, ReportTypes reportType, string displayFields)
        {
            CustomizeFieldsDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }

            (win.DataContext as CustomizeFieldsDialogViewModel).DialogTitle = title;
            (win.DataContext as CustomizeFieldsDialogViewModel).Setup(reportType, displayFields);
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new CustomizeFieldsDialogResult()
            {
                DialogResult = (win.DataContext as CustomizeFieldsDialogViewModel).UserDialogResult,
                NewDisplayFields = (win.DataContext as CustomizeFieldsDialogViewModel).NewDisplayFields
            };
        }

        /// <summary>
        /// This overload takes the recipients, subject and body as separate strings. The overload
        /// further down takes an EmailHelper.EmailSettings instead. Both return the same four email
        /// fields read from the view model.
        /// </summary>
        public CustomizeEmailDialogResult ShowCustomizeEmailDialog(Window owner, string title, string to, string cc, string subject, string body)
        {
            CustomizeEmailDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }

            (win.DataContext as CustomizeEmailDialogViewModel).DialogTitle = title;
            (win.DataContext as CustomizeEmailDialogViewModel).Setup(to, cc, subject, body);
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new CustomizeEmailDialogResult()
            {
                DialogResult = (win.DataContext as CustomizeEmailDialogViewModel).UserDialogResult,
                EmailTo = (win.DataContext as CustomizeEmailDialogViewModel).EmailTo,
                EmailCC = (win.DataContext as CustomizeEmailDialogViewModel).EmailCC,
                EmailSubject = (win.DataContext as CustomizeEmailDialogViewModel).EmailSubject,
                EmailBody = (win.DataContext as CustomizeEmailDialogViewModel).EmailBody
            };
        }

        /// <summary>
        /// username pre-fills the Username property. Username, possibly edited, and Password are
        /// both read back from the view model after the dialog closes.
        /// </summary>
        public CredentialDialogResultData ShowCredentialDialog(Window owner, string username)
        {
            CredentialsDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }

            (win.DataContext as CredentialsDialogViewModel).DialogTitle = "User Credentials";
            (win.DataContext as CredentialsDialogViewModel).Username = username;

            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new CredentialDialogResultData()
            {
                DialogResult = (win.DataContext as CredentialsDialogViewModel).UserDialogResult,
                Username = (win.DataContext as CredentialsDialogViewModel).Username,
                Password = (win.DataContext as CredentialsDialogViewModel).Password
            };
        }

        /// <summary>
        /// Same flow as the string-based overload above, except that Setup receives the whole
        /// EmailSettings object.
        /// </summary>
        public CustomizeEmailDialogResult ShowCustomizeEmailDialog(Window owner, string title, EmailHelper.EmailSettings emailSettings)
        {
            CustomizeEmailDialogWindow win = new();

            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }

            (win.DataContext as CustomizeEmailDialogViewModel).DialogTitle = title;
            (win.DataContext as CustomizeEmailDialogViewModel).Setup(emailSettings);
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new CustomizeEmailDialogResult()
            {
                DialogResult = (win.DataContext as CustomizeEmailDialogViewModel).UserDialogResult,
                EmailTo = (win.DataContext as CustomizeEmailDialogViewModel).EmailTo,
                EmailCC = (win.DataContext as CustomizeEmailDialogViewModel).EmailCC,
                EmailSubject = (win.DataContext as CustomizeEmailDialogViewModel).EmailSubject,
                EmailBody = (win.DataContext as CustomizeEmailDialogViewModel).EmailBody
            };
        }

        /// <summary>
        /// Only the title is set before display, and only the dialog result is returned.
        /// </summary>
        public DialogResultBase ShowRegisterLicenseDialog(Window owner)
        {
            RegisterLicenseDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            (win.DataContext as RegisterLicenseDialogViewModel).DialogTitle = "License";
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new DialogResultBase()
            {
                DialogResult = (win.DataContext as RegisterLicenseDialogViewModel).UserDialogResult,
            };
        }

        /// <summary>
        /// versionInfo is assigned to the view model before the window is shown.
        /// </summary>
        public DialogResultBase ShowUpdateDialog(Window owner, NewVersionInfo versionInfo)
        {
            UpdateDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            (win.DataContext as UpdateDialogViewModel).DialogTitle = "Update";
            (win.DataContext as UpdateDialogViewModel).VersionInfo = versionInfo;
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new DialogResultBase()
            {
                DialogResult = (win.DataContext as UpdateDialogViewModel).UserDialogResult,
            };
        }

        /// <summary>
        /// Setup loads the report form by id. The rename is written to the database by
        /// EditReportNameDialogViewModel.SaveData, so the caller only receives the result.
        /// </summary>
        public DialogResultBase ShowEditReportNameDialog(Window owner, int reportFormId)
        {
            EditReportNameDialogWindow win = new();
            if (owner != null)
            {
                win.Owner = owner;
            }
            else
            {
                win.Owner = Application.Current.MainWindow;
            }
            (win.DataContext as EditReportNameDialogViewModel).DialogTitle = "Edit name";
            (win.DataContext as EditReportNameDialogViewModel).Setup(reportFormId);
            (win.DataContext as DialogViewModelBase).UserDialogResult = DialogResult.Undefined;
            win.ShowDialog();
            return new DialogResultBase()
            {
                DialogResult = (win.DataContext as EditReportNameDialogViewModel).UserDialogResult,
            };
        }
    }
}
