/*
 * Settings are kept as text rows keyed by UserSetting.Option. Each typed property converts its
 * value to and from that text and falls back to a fixed default when the row is missing or does
 * not parse. Reads go through GetValue on a no-tracking ReadonlySQLiteDBContext. Writes go through
 * SetValue, which updates the row or inserts it. Every property access is a query of its own, so
 * reading several properties costs several round trips.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace ADFastReporter.Utils;

/// <summary>
/// The user's settings: one UserSettings row per UserSetting.Option, the value as text. A setting
/// without a row has its default. Each read and write uses a database context of its own, as this
/// class lives as long as the program.
/// </summary>
public class UserSettingsHelper
{
    /// <summary>
    /// Used to create a short-lived scope, and so a fresh database context, on each GetValue and
    /// SetValue call.
    /// </summary>
    private readonly IServiceScopeFactory _scopeFactory;

    public UserSettingsHelper(IServiceScopeFactory scopeFactory)
    {
        _scopeFactory = scopeFactory;
    }

    public DNDisplayFormat DNFormat
    {
        // Kept as the enum's integer text; a missing or non-numeric value gives DN_CN_CONT.
        get => int.TryParse(GetValue(UserSetting.Option.DNFormat), out int format) ? (DNDisplayFormat)format : DNDisplayFormat.DN_CN_CONT;
        set => SetValue(UserSetting.Option.DNFormat, ((int)value).ToString());
    }

    public bool NoReportLog
    {
        get => GetBool(UserSetting.Option.NoReportLog, false);
        // bool.ToString writes "True" or "False", which bool.TryParse in GetBool reads back; a
        // missing row gives false.
        set => SetValue(UserSetting.Option.NoReportLog, value.ToString());
    }

    public bool SaveReportsWithResults
    {
        // This is the only flag here whose default is true, so it is on until it is explicitly
        // saved as false.
        get => GetBool(UserSetting.Option.SaveReportsWithResults, true);
        set => SetValue(UserSetting.Option.SaveReportsWithResults, value.ToString());
    }

    public bool UseGCUniversalGroups
    {
        get => GetBool(UserSetting.Option.UseGCForUniversalGroups, false);
        set => SetValue(UserSetting.Option.UseGCForUniversalGroups, value.ToString());
    }

    public bool ShowLDAPNameOnly
    {
        get => GetBool(UserSetting.Option.ShowLDAPNameOnly, false);
        set => SetValue(UserSetting.Option.ShowLDAPNameOnly, value.ToString());
    }

    public bool ExtraLinesBreaksInTasks
    {
        get => GetBool(UserSetting.Option.ExtraLinesBreaksInTasks, false);
        set => SetValue(UserSetting.Option.ExtraLinesBreaksInTasks, value.ToString());
    }

    public string XLSXDateTimeFormat
    {
        // Text settings have no default: an unset option reads as null.
        get => GetValue(UserSetting.Option.XLSXDateTimeFormat);
        set => SetValue(UserSetting.Option.XLSXDateTimeFormat, value);
    }

    public string SMTPServer
    {
        get => GetValue(UserSetting.Option.SMTPServerName);
        set => SetValue(UserSetting.Option.SMTPServerName, value);
    }

    public string SMTPServerPort
    {
        // Kept as text, so any value can be stored; it is parsed only by GetEmailSettings.
        get => GetValue(UserSetting.Option.SMTPServerPort);
        set => SetValue(UserSetting.Option.SMTPServerPort, value);
    }

    public bool SMTPServerUseSSL
    {
        get => GetBool(UserSetting.Option.SMTPUseSSL, false);
        set => SetValue(UserSetting.Option.SMTPUseSSL, value.ToString());
    }

    public string SMTPEmailFrom
    {
        get => GetValue(UserSetting.Option.SMTPEmailFrom);
        set => SetValue(UserSetting.Option.SMTPEmailFrom, value);
    }

    public string SMTPDefaultEmailRecipient
    {
        get => GetValue(UserSetting.Option.SMTPDefaultEmail);
        set => SetValue(UserSetting.Option.SMTPDefaultEmail, value);
    }

    public string SMTPUserName
    {
        get => GetValue(UserSetting.Option.SMTPUserName);
        set => SetValue(UserSetting.Option.SMTPUserName, value);
    }

    /// <summary>
    /// Stored encrypted; read and written as plain text.
    /// </summary>
    public string SMTPUserPass
    {
        get => Crypto.Decrypt(GetValue(UserSetting.Option.SMTPUserPass));
        set => SetValue(UserSetting.Option.SMTPUserPass, Crypto.Encrypt(value));
    }

    public DateTime LastLicenseReminderDismissed
    {
        // The setter writes the round-trip "o" format and RoundtripKind keeps its UTC or local
        // kind on reading; a missing or unreadable value gives DateTime.MinValue.
        get => DateTime.TryParse(GetValue(UserSetting.Option.LastLicenseReminderDismissed), null, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime date) ? date : DateTime.MinValue;
        set => SetValue(UserSetting.Option.LastLicenseReminderDismissed, value.ToString("o"));
    }

    public int LicenseDismissCount
    {
        // A missing or non-numeric value reads as 0.
        get => int.TryParse(GetValue(UserSetting.Option.LicenseDismissCount), out int count) ? count : 0;
        set => SetValue(UserSetting.Option.LicenseDismissCount, value.ToString());
    }

    /// <summary>
    /// Server, port and sender are set; the port is not checked here.
    /// </summary>
    public bool HaveValidEmailSettings()
    {
        // Each property is a separate query, so this can cost up to three reads; the && chain
        // stops at the first empty value.
        return !string.IsNullOrEmpty(SMTPServer) && !string.IsNullOrEmpty(SMTPServerPort) && !string.IsNullOrEmpty(SMTPEmailFrom);
    }

    /// <summary>
    /// The settings EmailHelper sends with; its PasswordCrypted gets the plain password, which
    /// EmailHelper logs in with. A port that is not a number throws FormatException.
    /// </summary>
    public EmailHelper.EmailSettings GetEmailSettings()
    {
        // Reading SMTPUserPass here decrypts the stored value, and reading SMTPServerPort parses
        // it.
        return new EmailHelper.EmailSettings
        {
            SMTPAddress = SMTPServer,
            Port = int.Parse(SMTPServerPort),
            SSL = SMTPServerUseSSL,
            Username = SMTPUserName,
            PasswordCrypted = SMTPUserPass,
            FromEmail = SMTPEmailFrom
        };
    }

    /// <summary>
    /// The stored text of a setting, null when it has no row.
    /// </summary>
    public string GetValue(UserSetting.Option option)
    {
        // The scope, and with it the context, is disposed when the method returns.
        using var scope = _scopeFactory.CreateScope();
        // AsNoTracking leaves the returned row unattached; ?.Value turns a missing row into null.
        return scope.ServiceProvider.GetRequiredService<ReadonlySQLiteDBContext>().UserSettings
            .AsNoTracking().FirstOrDefault(x => x.Id == option)?.Value;
    }

    public void SetValue(UserSetting.Option option, string value)
    {
        using var scope = _scopeFactory.CreateScope();
        // Writes use SQLiteDbContext with a tracking query, so changing Value on the loaded row is
        // detected by SaveChanges.
        var db = scope.ServiceProvider.GetRequiredService<SQLiteDbContext>();
        var setting = db.UserSettings.FirstOrDefault(x => x.Id == option);
        // This is an upsert: a row is added for an option that has none, otherwise only its Value
        // changes.
        if (setting == null)
            db.UserSettings.Add(new UserSetting { Id = option, Value = value });
        else
            setting.Value = value;
        // Persists either the insert or the update before the scope disposes the context.
        db.SaveChanges();
    }

    private bool GetBool(UserSetting.Option option, bool defaultValue)
    {
        // Null or unparsable text, for example an empty value, gives defaultValue.
        return bool.TryParse(GetValue(option), out bool value) ? value : defaultValue;
    }
}
