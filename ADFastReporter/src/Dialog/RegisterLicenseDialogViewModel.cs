/*
 * Collects a license key and passes it to the injected LicenseHelper when the dialog saves.
 * SaveData's return value reports success, and FailedMessage carries the failure text for display.
 */
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.Dialog;

public partial class RegisterLicenseDialogViewModel : DialogViewModelBase
{
    private readonly LicenseHelper _license;
    [ObservableProperty] private string licenseKey;

    private string _failedMessage;
    public string FailedMessage
    {
        get => _failedMessage;
        set => SetProperty(ref _failedMessage, value);
    }

    public RegisterLicenseDialogViewModel(ILogger<DialogViewModelBase> logger, LicenseHelper licenseHelper) : base(logger)
    {
        _license = licenseHelper;
    }

    public override bool SaveData(object owner)
    {
        // A null or empty key is rejected without calling the helper, and FailedMessage is left
        // unchanged.
        if (!String.IsNullOrEmpty(LicenseKey))
        {
            var result = _license.RegisterLicense(LicenseKey);
            // The text is "Failed!" alone, or "Failed! <message>" when the helper returned a
            // non-empty message. On success FailedMessage keeps its previous value.
            if (!result.Ok)
                FailedMessage = "Failed!" + (!String.IsNullOrEmpty(result.Message) ? " " + result.Message : "");
            return result.Ok;
        }
        return false;
    }
}
