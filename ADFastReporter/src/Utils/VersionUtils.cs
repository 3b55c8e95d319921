using System.Diagnostics;
using System.Net.Http;
using System.Reflection;

namespace ADFastReporter.Utils;

/// <summary>
/// The program's version, its data folders and the update check. The update server is named by
/// the ADFR_UPDATE_SERVER environment variable.
/// </summary>
public static class VersionUtils
{
    public const string UPDATE_SERVER = "ADFR_UPDATE_SERVER";

    private static Assembly ProgramAssembly => Assembly.GetEntryAssembly() ?? typeof(VersionUtils).Assembly;

    public static string GetCurrentVersionNumber()
    {
        return ProgramAssembly.GetName().Version.ToString();
    }

    /// <summary>
    /// ProductName and CompanyName of the program.
    /// </summary>
    public static FileVersionInfo GetCurrentVersionInfo()
    {
        return FileVersionInfo.GetVersionInfo(ProgramAssembly.Location);
    }

    /// <summary>
    /// The data folder shared by the program and its tasks: ProgramData on Windows; elsewhere that
    /// folder is not writable for users, so the user's data folder. Created when missing.
    /// </summary>
    public static string GetLocalAppDataFolder()
    {
        var root = OperatingSystem.IsWindows() ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData;
        return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(root, Environment.SpecialFolderOption.Create), "SyveRio", "ADFastReporter")).FullName;
    }

    /// <summary>
    /// The per-user data folder of earlier versions (the same folder off Windows). Created when
    /// missing.
    /// </summary>
    public static string GetLegacyLocalAppDataFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SyveRio", "ADFastReporter")).FullName;
    }

    /// <summary>
    /// A database of an earlier version waits in the legacy folder and none is in the new one.
    /// </summary>
    public static bool HasLegacyDatabase()
    {
        return File.Exists(Path.Combine(GetLegacyLocalAppDataFolder(), "adfastreporter.db"))
            && !File.Exists(Path.Combine(GetLocalAppDataFolder(), "adfastreporter.db"));
    }

    /// <summary>
    /// Asks the update server for the newest version; the answer is the JSON of NewVersionInfo.
    /// </summary>
    public static string SendRequest(string version, string userId, bool isPro)
    {
        string server = Environment.GetEnvironmentVariable(UPDATE_SERVER);
        if (string.IsNullOrEmpty(server))
            throw new InvalidOperationException("No update server is set (" + UPDATE_SERVER + ").");

        using var client = new HttpClient();
        return client.GetStringAsync(server + "?version=" + Uri.EscapeDataString(version) + "&id=" + Uri.EscapeDataString(userId) + "&pro=" + isPro).Result;
    }
}
