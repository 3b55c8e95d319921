/*
 * Prompts for credentials. Username is bound directly, while SaveCmd copies the password from the
 * PasswordBox into Password and closes the window with DialogResult.Save.
 * CredentialDialogResultData carries both values back to the caller.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.Dialog;

public class CredentialDialogResultData : DialogResultBase
{
    public string Username { get; set; }
    public string Password { get; set; }
}

public class CredentialsDialogViewModel : DialogViewModelBase
{
    private string _username;
    public string Username
    {
        get => _username;
        set => SetProperty(ref _username, value);
    }

    private string _password;
    public string Password
    {
        get => _password;
        set => SetProperty(ref _password, value);
    }

    public RelayCommand<object> SaveCmd { get; private set; }
    public CredentialsDialogViewModel(ILogger<DialogViewModelBase> logger) : base(logger)
    {
        SaveCmd = new RelayCommand<object>(Save);
    }

    private void Save(object obj)
    {
        // The parameter must be an object array holding the Window at index 0 and the PasswordBox
        // at index 1.
        var objects = (object[])obj;
        var dialog = (Window)objects[0];
        var passwordBox = (PasswordBox)objects[1];
        Password = passwordBox.Password;
        CloseDialogWithResult(dialog, DialogResult.Save);
    }
}
