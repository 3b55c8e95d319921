/*
 * Backs the update dialog. Setting VersionInfo fills the version and a bulleted changelog text.
 * InstallCmd downloads the matching installer into the temp folder while reporting percent
 * progress, then starts it with the /S argument and shuts the application down with exit code 1. A
 * failed download is logged and re-enables installing instead.
 */
using ADFastReporter.Models;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Input;

namespace ADFastReporter.Dialog;

public class UpdateDialogViewModel : DialogViewModelBase
{
    private int _progress;
    private bool _isInstalling;
    private string _versionText;
    private string _changeText;
    private bool _canInstall = true;
    /// <summary>
    /// Write-only; a changelog of "a" and "b" becomes the two lines "- a" and "- b", and null
    /// clears both texts.
    /// </summary>
    public NewVersionInfo VersionInfo
    {
        set
        {
            IsInstalling = false;
            if (value != null)
            {
                VersionText = value.Version;
                ChangeText = "- " + string.Join(Environment.NewLine + "- ", value.Changelog);
            }
            else
            {
                VersionText = string.Empty;
                ChangeText = string.Empty;
            }
        }
    }

    public int Progress
    {
        get { return _progress; }
        set { SetProperty(ref _progress, value); }
    }

    public bool CanInstall
    {
        get { return _canInstall; }
        set { SetProperty(ref _canInstall, value); }
    }

    public bool IsInstalling
    {
        get { return _isInstalling; }
        set { SetProperty(ref _isInstalling, value); }
    }

    public string VersionText
    {
        get { return _versionText; }
        set { SetProperty(ref _versionText, value); }
    }

    public string ChangeText
    {
        get { return _changeText; }
        set { SetProperty(ref _changeText, value); }
    }

    public ICommand InstallCmd
    {
        get;
        private set;
    }

    public UpdateDialogViewModel(ILogger<UpdateDialogViewModel> logger)
        : base(logger)
    {
        // The can-execute check reads IsInstalling, so it returns false while a download is
        // running.
        InstallCmd = new RelayCommand(Install, () => !IsInstalling);
    }

    private void Install()
    {
        CanInstall = false;
        IsInstalling = true;
        // The file name follows VersionText, e.g. version 2.1.0 gives ADFastReporter_2.1.0.exe,
        // which is used for both the download and the temp file.
        string installerFilename = "ADFastReporter_" + VersionText + ".exe";
        Uri downloadUri = new Uri("https://downloads.example/download/" + installerFilename);
        string installerDestination = Path.Combine(Path.GetTempPath(), installerFilename);
        WebClient webClient = new WebClient();
        webClient.DownloadProgressChanged += OnDownloadProgressChanged;
        webClient.DownloadFileCompleted += OnDownloadComplete;
        // The destination path is also passed as the user state, so the completion handler knows
        // which file to start.
        webClient.DownloadFileAsync(downloadUri, installerDestination, installerDestination);
    }

    private void OnDownloadComplete(object sender, AsyncCompletedEventArgs e)
    {
        WebClient client = (WebClient)sender;
        // Handlers are detached first so the WebClient no longer references this view model.
        client.DownloadProgressChanged -= OnDownloadProgressChanged;
        client.DownloadFileCompleted -= OnDownloadComplete;
        if (e.Error != null)
        {
            _log.LogError(e.Error, "Update download failed!");
            IsInstalling = false;
            CanInstall = true;
            return;
        }
        else if (e.Cancelled)
        {
            // A cancelled download also ends the application without starting anything.
            System.Windows.Application.Current.Shutdown(1);
            return;
        }
        Process.Start(new ProcessStartInfo((string)e.UserState, "/S")
        {
            CreateNoWindow = true
        });
        System.Windows.Application.Current.Shutdown(1);
    }

    private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        Progress = e.ProgressPercentage;
    }
}
