/*
 * Edits one directory connection in a dialog. Setup loads a blank, cloned or existing Connection
 * into EditorConnection and copies its domain controllers into SelectedDCList; it must run first,
 * because every command reads EditorConnection. UseSelectedDC queries the domain to fill
 * DomainControllerList. TestConnection runs Connection.TestConnection on a BackgroundWorker and
 * reports the outcome in a message box. DoSave writes the edits to the SQLite context and can
 * store the password in the credential manager under a key built from the connection Id. The
 * password always comes from a PasswordBox passed in as a command parameter, never from a bound
 * property.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using AdysTech.CredentialManager;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.Dialog;

public partial class ConnectionDialogViewModel : DialogViewModelBase
{
    /// <summary>
    /// Pairs a display label with a SearchScope for the scope list built in the constructor.
    /// </summary>
    public class ScopeItem
    {
        public string Name { get; set; }
        public SearchScope Scope { get; set; }
    }

    private readonly SQLiteDbContext _db;
    private readonly IDialogFacade _dialog;
    [ObservableProperty]
    private Connection editorConnection;
    [ObservableProperty]
    private ObservableCollection<DomainControllerItem> domainControllerList = new ObservableCollection<DomainControllerItem>();
    [ObservableProperty]
    private ObservableCollection<object> selectedDCList = new ObservableCollection<object>();
    [ObservableProperty]
    private bool useSelectedDCs = false;
    [ObservableProperty]
    private string testState = "Test connection";
    private BackgroundWorker testBackgroundWorker;
    /// <summary>
    /// Changing this flag re-evaluates TestConnectionCommand's CanExecute, so the test command is
    /// disabled while a test runs.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(TestConnectionCommand))]
    private bool isTestingConnection = false;
    /// <summary>
    /// CanExecute predicate for TestConnectionCommand.
    /// </summary>
    bool IsNotTestingConnection() { return !IsTestingConnection; }
    [ObservableProperty]
    private List<ScopeItem> searchScopeList = new();



    public ConnectionDialogViewModel(SQLiteDbContext dBContext, 
        ILogger<ConnectionDialogViewModel> logger, IDialogFacade dialogFacade) : base(logger)
    {
        _log.LogDebug("ConnectionDialogViewModel - init");
        _db = dBContext;
        _dialog = dialogFacade;

        // Three entries, in the order Base, OneLevel, Subtree; Name is the text the UI shows.
        SearchScopeList = new List<ScopeItem>
        {
            new ScopeItem {  Name="Base Only - Search only the selected directory object.", Scope=SearchScope.Base},
            new ScopeItem { Name="One Level - Search the immediate children of the selected directory object.", Scope=SearchScope.OneLevel},
            new ScopeItem { Name="Entire Subtree - Search all objects under the selected directory object, including all sub-levels.", Scope=SearchScope.Subtree },
        };
    }


    [RelayCommand]
    private void DoSave(object obj)
    {
        // The parameter must be an object array with the Window at index 0 and the PasswordBox at
        // index 1; any other shape throws a cast or index exception.
        var objects = (object[])obj;
        var dialog = (Window)objects[0];
        var passwordBox = (PasswordBox)objects[1];

        // An Id above zero means an existing row, so fields are copied onto the tracked entity.
        // Otherwise EditorConnection itself is added as a new row. If no row matches the Id,
        // nothing is updated but the save continues.
        if (EditorConnection.Id > 0)
        {
            var cn = _db.Connections.FirstOrDefault(x => x.Id == EditorConnection.Id);
            if (cn != null)
            {
                cn.Name = EditorConnection.Name;
                cn.Server = EditorConnection.Server;
                cn.UseCurrentDomain = EditorConnection.UseCurrentDomain;
                cn.Username = EditorConnection.Username;
                cn.SavePass = EditorConnection.SavePass;
                cn.UseCurrentUser = EditorConnection.UseCurrentUser;
                cn.UseAsDefault = EditorConnection.UseAsDefault;

                // The stored controller list is replaced with new DomainControllerItem instances
                // built from the selected names, not the selected objects themselves.
                cn.DomainControllers.Clear();
                foreach (var item in SelectedDCList)
                {
                    cn.DomainControllers.Add(new DomainControllerItem((item as DomainControllerItem)!.Name));
                }
            }
        }
        else
        {
            EditorConnection.DomainControllers.Clear();
            foreach (var item in SelectedDCList)
            {
                EditorConnection.DomainControllers.Add(new DomainControllerItem((item as DomainControllerItem)!.Name));
            }
            _db.Connections.Add(EditorConnection);
        }

        // Clears UseAsDefault on the first other connection found with it, so the following
        // SaveChanges writes both changes together.
        if (EditorConnection.UseAsDefault)
        {
            var dc = _db.Connections.FirstOrDefault(x => x.UseAsDefault && x.Id != EditorConnection.Id);
            if (dc != null) { dc.UseAsDefault = false; }
        }

        // Saving before the credential step gives a newly added connection its database Id, which
        // the credential key needs.
        _db.SaveChanges();

        if (EditorConnection.SavePass)
        {
            // The target is "ADFastReporterConnection:" plus the Id, for example
            // ADFastReporterConnection:7, and the server is stored as the credential's domain.
            // When SavePass is off, no credential is written here.
            var nc = new NetworkCredential(EditorConnection.Username, passwordBox.Password, EditorConnection.Server);
            CredentialManager.SaveCredentials("ADFastReporterConnection:" + EditorConnection.Id, nc);
        }

        CloseDialogWithResult(dialog, DialogResult.Save);
    }

    [RelayCommand(CanExecute = nameof(IsNotTestingConnection))]
    private void TestConnection(object pwdObj)
    {
        try
        {
            testBackgroundWorker = null;
            using (testBackgroundWorker = new BackgroundWorker())
            {
                testBackgroundWorker.DoWork += TestBackgroundWorker_DoWork;
                testBackgroundWorker.RunWorkerCompleted += TestBackgroundWorker_RunWorkerCompleted;
                // TestState and IsTestingConnection are set before the worker starts and are reset
                // in the completed handler. When UseCurrentDomain is set, an empty domain is
                // passed instead of the server.
                TestState = "Connecting...";
                IsTestingConnection = true;
                testBackgroundWorker.RunWorkerAsync(new TestArgs(EditorConnection.Username, (pwdObj as PasswordBox)!.Password,
                    EditorConnection.UseCurrentDomain ? "" : EditorConnection.Server));
            }
        }
        catch (Exception ex)
        {
            // Exceptions raised while starting the worker are only logged, not shown to the user.
            _log.LogError(ex, "Connection form - test button.");

        }
    }
    /// <summary>
    /// Carries the outcome from DoWork to the completed handler through e.Result.
    /// </summary>
    private class TestResults
    {
        public bool success = false;
        public string errors = "";
    }
    /// <summary>
    /// Copies the credentials and domain up front so the worker thread never reads UI controls.
    /// </summary>
    private class TestArgs
    {
        public string username = "";
        public string pass = "";
        public string domain = "";

        public TestArgs(string user, string pwd, string domn)
        {
            username = user;
            pass = pwd;
            domain = domn;
        }
    }
    /// <summary>
    /// Shows one of three messages: success, failure with the errors text, or a generic warning
    /// when errors is empty. It then restores the button text and re-enables the command.
    /// </summary>
    private void TestBackgroundWorker_RunWorkerCompleted(object? sender, RunWorkerCompletedEventArgs e)
    {
        if (((TestResults)e.Result).success)
        {
            MessageBox.Show("Test successful.", "Test", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        else if (!string.IsNullOrEmpty(((TestResults)e.Result).errors))
        {
            MessageBox.Show("Test failed.\n" + ((TestResults)e.Result).errors, "Test", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else
        {
            MessageBox.Show("Test failed.\nMake sure this server is accessible and it is running Microsoft Active Directory Domain Services.",
                "Test", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        TestState = "Test connection";
        IsTestingConnection = false;
    }

    private void TestBackgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
    {
        TestResults tr = new TestResults();
        // Runs on the worker thread; the out argument writes the error text straight into
        // tr.errors.
        tr.success = Connection.TestConnection(((TestArgs)e.Argument!).username, ((TestArgs)e.Argument!).pass, ((TestArgs)e.Argument!).domain, out tr.errors);
        e.Result = tr;
    }

    [RelayCommand]
    public void UseSelectedDC (object obj)
    {
        // When the option is on, lists every controller in the domain, then re-selects the ones
        // saved on the connection. When it is off, both lists are cleared. Errors are logged and
        // rethrown to the command's caller.
        _log.LogDebug("ConnectionDialogViewModel.UseSelectedDC = " + UseSelectedDCs);
        if (UseSelectedDCs)
        {
            try
            {
                DomainControllerList.Clear();
                try
                {
                    _log.LogDebug("ConnectionDialogViewModel.UseSelectedDC.EditorConnection.GetContext()");
                    // GetContextForUnsaved builds the directory context from the current editor
                    // values and the typed password, so unsaved changes are used for the lookup.
                    foreach (DomainController dc in Domain.GetDomain(EditorConnection.GetContextForUnsaved((obj as PasswordBox)!.Password)).DomainControllers)
                    {
                        DomainControllerList.Add(new DomainControllerItem(dc.Name));
                    }
                }
                catch (Exception ex)
                {
                    _log.LogError(ex, "Connection form - Failed to locate all domain controllers.");
                    throw;
                }
                
                
                // Selections are rebuilt as new items from the saved names, not taken from the
                // objects in DomainControllerList.
                SelectedDCList.Clear();
                foreach (var item in EditorConnection.DomainControllers)
                {
                    selectedDCList.Add(new DomainControllerItem(item.Name));
                }
                OnPropertyChanged(nameof(SelectedDCList));

            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Connection form - SetupDCGrid");
                throw;
            }
        }
        else
        {
            SelectedDCList.Clear();
            DomainControllerList.Clear();
        }
    }

    /// <summary>
    /// An Id of zero or less gives a blank connection. With clone, a new Connection copies the
    /// source fields, appends " (copy)" to the name (so "HQ" becomes "HQ (copy)") and turns
    /// SavePass off. Without clone, the tracked entity itself is edited.
    /// </summary>
    public void Setup(int connectionId, bool clone)
    {
        _log.LogDebug("ConnectionDialogViewModel.Setup");
        if (connectionId > 0)
        {
            if (clone)
            {
                var cn = _db.Connections.FirstOrDefault(x => x.Id == connectionId);
                if (cn != null)
                {
                    EditorConnection = new Connection
                    {
                        Name = cn.Name + " (copy)",
                        Server = cn.Server,
                        UseCurrentDomain = cn.UseCurrentDomain,
                        Username = cn.Username,
                        SavePass = false,
                        UseCurrentUser = cn.UseCurrentUser,
                        UseAsDefault = cn.UseAsDefault,
                        Container = cn.Container,
                        SearchLevel = cn.SearchLevel
                    };
                    foreach (var item in cn.DomainControllers)
                    {
                        EditorConnection.DomainControllers.Add(new DomainControllerItem(item.Name));
                    }

                }
                else { EditorConnection = new Connection(); UseSelectedDCs = false;  }
            }
            else
            {
                EditorConnection = _db.Connections.FirstOrDefault(x => x.Id == connectionId)!;
            }
            // The controller option is turned on exactly when the connection already has saved
            // controllers.
            UseSelectedDCs = EditorConnection.DomainControllers.Count > 0;
            SelectedDCList.Clear();
            foreach (var item in EditorConnection.DomainControllers)
            {
                SelectedDCList.Add(new DomainControllerItem(item.Name));
            }
        }
        else
        {
            EditorConnection = new Connection();
            UseSelectedDCs = false;

        }
    }

    [RelayCommand]
    private void BrowseOU(object obj)
    {
        var objects = (object[])obj;
        var dialog = (Window)objects[0];
        var passwordBox = (PasswordBox)objects[1];
        // The typed password travels on CmdPassword so the container picker can connect. On Save,
        // Container becomes the distinguished name of the first selected path.
        EditorConnection.CmdPassword = passwordBox.Password;
        var dr = _dialog.ShowSelectContainerDialog(dialog, EditorConnection, true);
        if (dr.DialogResult == DialogResult.Save)
        {
            EditorConnection.Container = dr.Paths[0].DistinguishedName;
        }
    }
}
