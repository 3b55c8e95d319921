namespace ADFastReporter.Dialog
{
    using ADFastReporter.Models;
    using static ADFastReporter.Models.EmailHelper;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Contains result code of an dialog.
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// User has said nothing yet.
        /// </summary>
        Undefined,

        /// <summary>
        /// User has pressed save.
        /// </summary>
        Save,

        /// <summary>
        /// User has pressed cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// User has pressed yes.
        /// </summary>
        Yes,

        /// <summary>
        /// User has pressed no.
        /// </summary>
        No,

        /// <summary>
        /// There was an error.
        /// </summary>
        Error,
    }

    /// <summary>
    /// Represents a provider for all dialogs that are used in this project.
    /// </summary>
    public interface IDialogFacade
    {
        /// <summary>
        /// Shows the new field dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns>NewFieldDialogResultData.</returns>
        NewFieldDialogResultData ShowNewFieldDialog(Window owner);

        /// <summary>
        /// Shows the yes no question dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="title">The title.</param>
        /// <param name="question">The question.</param>
        /// <returns>DialogResultBase.</returns>
        DialogResultBase ShowYesNoQuestionDialog(Window owner, string title, string question);

        /// <summary>
        /// Shows the customize fields dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="title">The title.</param>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="displayFields">The display fields.</param>
        /// <returns>CustomizeFieldsDialogResult.</returns>
        CustomizeFieldsDialogResult ShowCustomizeFieldsDialog(Window owner, string title, Models.ReportFields.ReportTypes reportType, string displayFields);

        /// <summary>
        /// Shows the customize email dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="title">The title.</param>
        /// <param name="to">To.</param>
        /// <param name="cc">The cc.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="body">The body.</param>
        /// <returns>CustomizeEmailDialogResult.</returns>
        CustomizeEmailDialogResult ShowCustomizeEmailDialog(Window owner, string title, string to, string cc, string subject, string body);

        /// <summary>
        /// Shows the customize email dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="title">The title.</param>
        /// <param name="emailSettings">The email settings.</param>
        /// <returns>CustomizeEmailDialogResult.</returns>
        CustomizeEmailDialogResult ShowCustomizeEmailDialog(Window owner, string title, EmailSettings emailSettings);

        /// <summary>
        /// Shows the select container dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="onlyOneLocation">if set to <c>true</c> [only one location].</param>
        /// <returns>SelectContainerDialogResult.</returns>
        SelectContainerDialogResult ShowSelectContainerDialog(Window owner, Connection connection, bool onlyOneLocation = false);

        /// <summary>
        /// Shows the edit connection dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="connectionId">The connection identifier.</param>
        /// <param name="clone">if set to <c>true</c> [clone].</param>
        /// <returns>DialogResultBase.</returns>
        DialogResultBase ShowEditConnectionDialog(Window owner, int connectionId, bool clone);

        /// <summary>
        /// Shows the update dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="versionInfo">The version information.</param>
        /// <returns>DialogResultBase.</returns>
        DialogResultBase ShowUpdateDialog(Window owner, NewVersionInfo versionInfo);

        /// <summary>
        /// Shows the select group dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="list">The list.</param>
        /// <returns>ADObjectSelectResultData.</returns>
        ADObjectSelectResultData ShowSelectGroupDialog(Window owner, List<FilterValueControls.ADObjectItem> list);

        /// <summary>
        /// Shows the edit task dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <returns>DialogResultBase.</returns>
        DialogResultBase ShowEditTaskDialog(Window owner, int taskId);

        /// <summary>
        /// Shows the credential dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="username">The username.</param>
        /// <returns>CredentialDialogResultData.</returns>
        CredentialDialogResultData ShowCredentialDialog(Window owner, string username);

        /// <summary>
        /// Shows the register license dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns>DialogResultBase.</returns>
        DialogResultBase ShowRegisterLicenseDialog(Window owner);

        /// <summary>
        /// Shows the dialog for renaming a saved report, identified by its report form id. Like the
        /// other id-based editors in this interface (connection, task), it takes only the key and
        /// returns the generic DialogResultBase, so the caller learns only the outcome code, not
        /// the new name; any change made in the dialog has to be read back from wherever the report
        /// form is stored. Callers should treat DialogResult.Save as the signal to refresh their
        /// view of the report, and Cancel, Undefined or Error as meaning nothing was changed by
        /// this call. As with every method here, the owner window is passed so the dialog can be
        /// shown centred over and modal to the calling window; a caller on a background thread must
        /// marshal to the UI thread first, because WPF windows and their owners must belong to the
        /// same dispatcher.
        /// </summary>
        DialogResultBase ShowEditReportNameDialog(Window owner, int reportFormId);
    }
}
