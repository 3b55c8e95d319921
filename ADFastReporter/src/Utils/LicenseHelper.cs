using ADFastReporter.Models;
using System.Net.Http;

namespace ADFastReporter.Utils;

/// <summary>
/// The licence state, kept in the user settings. A free registration is stored as FreeKey and
/// gives the Free mode. A Pro or Trial licence is issued by the vendor's licence server, named by
/// the ADFR_LICENSE_SERVER environment variable; its answer could only be checked with the
/// vendor's data, which this code base does not hold, so no answer, stored key or setting gives
/// Pro or Trial here.
/// </summary>
public class LicenseHelper
{
    public const string LICENSE_SERVER = "ADFR_LICENSE_SERVER";

    private readonly UserSettingsHelper _settings;

    public class RegisterResult
    {
        public bool Ok { get; set; }
        public string Message { get; set; }
    }

    public LicenseHelper(UserSettingsHelper settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// Without a registration HaveLicenseData is false (the program asks to register).
    /// </summary>
    public LicenseInfo GetLicenseInfo()
    {
        return new LicenseInfo
        {
            Mode = LicenseInfo.LicenseMode.Free,
            HaveLicenseData = !string.IsNullOrEmpty(_settings.GetValue(UserSetting.Option.FreeKey)),
            License = _settings.GetValue(UserSetting.Option.LicenseKey)
        };
    }

    /// <summary>
    /// Registers the free version; the registration date is kept as FreeKey.
    /// </summary>
    public RegisterResult RegisterFree()
    {
        _settings.SetValue(UserSetting.Option.FreeKey, DateTime.Now.ToString("o"));
        return new RegisterResult { Ok = true };
    }

    /// <summary>
    /// Sends the key to the licence server and passes its answer on. Nothing is stored: no answer
    /// can be verified here (see the class comment).
    /// </summary>
    public RegisterResult RegisterLicense(string key)
    {
        string server = Environment.GetEnvironmentVariable(LICENSE_SERVER);
        if (string.IsNullOrEmpty(server))
            return new RegisterResult { Message = "No licence server is set (" + LICENSE_SERVER + ")." };

        try
        {
            using var client = new HttpClient();
            var answer = client.PostAsync(server, new FormUrlEncodedContent(new Dictionary<string, string> { ["key"] = key })).Result;
            return new RegisterResult { Message = answer.Content.ReadAsStringAsync().Result };
        }
        catch (Exception ex)
        {
            return new RegisterResult { Message = ex.InnerException?.Message ?? ex.Message };
        }
    }
}
