/*
 * Console entry point that requires cmdsettings.json in the working directory, builds a dependency
 * injection container from it, resolves App and ends the process with the code App.Run returns.
 * ConfigureServices loads the configuration, registers the services, picks the SQLite connection
 * string and sets up NLog logging. It stores that connection string in the static DbLocation, so
 * DbLocation is only set once ConfigureServices has run. Both database contexts read DbLocation,
 * so they open the same database.
 */
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Export;
using ADFastReporter.Utils;
using ADFastReporterCmd;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using Syncfusion.Licensing;

public class Program
{
    public static string DbLocation;
    public static IServiceProvider ServiceProvider { get; private set; }

    private static void Main(string[] args)
    {
        SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
        Console.WriteLine("Initialization...");
        Console.WriteLine("**Running as user: " + Environment.UserName);
        Console.WriteLine("**Version: " + VersionUtils.GetCurrentVersionNumber());

        // LoadConfiguration treats cmdsettings.json as optional, so this check is what makes the
        // file required; without it the program exits with code 1.
        if (!File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "cmdsettings.json")))
        {
            Console.WriteLine("Unable to locate 'cmdsettings.json' file!");
            Environment.Exit(1);
            return;
        }

        var services = ConfigureServices();

        Console.WriteLine("**BuildServiceProvider...");
        // Build the service provider
        ServiceProvider = services.BuildServiceProvider();

        Console.WriteLine("**DbLocation: " + DbLocation);

        // Run the application
        Console.WriteLine("---");
        // App is registered as transient, so this builds a fresh instance, and its return value
        // becomes the process exit code.
        var exitCode = ServiceProvider.GetService<App>().Run(args);
        Console.WriteLine("Exit..." + exitCode);
        Environment.Exit(exitCode);
    }

    private static IServiceCollection ConfigureServices()
    {
        Console.WriteLine("**ConfigureServices...");
        // Create a service collection and configure services
        var services = new ServiceCollection();

        var config = LoadConfiguration();

        // Register IConfiguration and other services
        services.AddSingleton(config);
        services.AddTransient<App>();
        services.AddTransient<Generator>();
        services.AddSingleton<FilterUtils>();
        services.AddSingleton<ADFastReporter.Export.ExportManager>();
        services.AddSingleton<LicenseHelper>();
        services.AddSingleton<UserSettingsHelper>();
        services.AddTransient<NIS2EventLogger>();

        // A userSettings.json in the current local app data folder wins; the legacy folder is used
        // only when the current file is missing and the legacy one exists.
        string settingsPath = Path.Combine(VersionUtils.GetLocalAppDataFolder(), "userSettings.json");
        if (!File.Exists(settingsPath))
        {
            string oldSettingsPath = Path.Combine(VersionUtils.GetLegacyLocalAppDataFolder(), "userSettings.json");
            if (File.Exists(oldSettingsPath))
            {
                settingsPath = oldSettingsPath;
            }
        }

        if (!File.Exists(settingsPath))
        {
            // The %APPDATA% token is replaced with the local app data folder, so "Data
            // Source=%APPDATA%/adfastreporter.db" becomes "Data Source=<that
            // folder>/adfastreporter.db".
            if (config != null)
                DbLocation = (config.GetConnectionString("SqliteConnection") ?? "Data Source=%APPDATA%/adfastreporter.db").Replace("%APPDATA%", VersionUtils.GetLocalAppDataFolder());
            else
                DbLocation = "Data Source=%APPDATA%/adfastreporter.db".Replace("%APPDATA%", VersionUtils.GetLocalAppDataFolder());
        }
        else
        {
            // In this branch the connection string comes only from the user settings file; no
            // default or %APPDATA% replacement is applied.
            IConfigurationBuilder builder = new ConfigurationBuilder().AddJsonFile(settingsPath, optional: true, true);
            IConfiguration cfgTmp = builder.Build();
            DbLocation = cfgTmp.GetConnectionString("SqliteConnection");
        }

        services.AddDbContext<SQLiteDbContext>(options => options.UseSqlite(DbLocation), ServiceLifetime.Scoped, ServiceLifetime.Scoped);
        services.AddDbContext<ReadonlySQLiteDBContext>(options => options.UseSqlite(DbLocation), ServiceLifetime.Scoped, ServiceLifetime.Scoped);

        // Add logging
        services.AddLogging(loggingBuilder =>
        {
            // Clearing the default providers leaves NLog, set up from cmdsettings.json, as the
            // only log output, starting at Debug level.
            loggingBuilder.ClearProviders();
            loggingBuilder.SetMinimumLevel(LogLevel.Debug);
            if (config != null)
                loggingBuilder.AddNLog(config);
        });

        return services;
    }

    /// <summary>
    /// The base path is the working directory, the same place the check in Main looks for the file.
    /// </summary>
    public static IConfiguration LoadConfiguration()
    {
        // Build configuration
        return new ConfigurationBuilder()
            .SetBasePath(Directory.GetCurrentDirectory()) // Set the current working directory
            .AddJsonFile("cmdsettings.json", optional: true, reloadOnChange: true) // Load configuration from JSON file
            .Build();
    }
}
