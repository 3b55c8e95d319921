/*
 * Starts the WPF application. The constructor reads the optional settings.json, builds the
 * dependency injection container once into the static ServiceProvider, and hooks three global
 * exception handlers. ConfigureServices first copies the database, user settings and logs from the
 * legacy data folder. It then works out the SQLite connection string into DbLocation and registers
 * the database contexts, view models, dialogs, helpers and NLog logging. At startup the main
 * window is resolved from the container, so its own dependencies are injected.
 */
using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Dialog;
using ADFastReporter.Export;
using ADFastReporter.Models;
using ADFastReporter.Utils;
using ADFastReporter.ViewModels;
using ADFastReporter.Views;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using Syncfusion.Licensing;
using System.IO;
using System.Windows;

namespace ADFastReporter;

public partial class App : Application
{
    public static ServiceProvider ServiceProvider { get; private set; }
    /// <summary>
    /// Holds a full SQLite connection string, not a bare path. It must be set before any database
    /// context is resolved, because the options lambdas read it at that moment.
    /// </summary>
    public static string DbLocation;

    public App()
    {
        // Registers the Syncfusion license before any Syncfusion control is created; the main
        // window builds Syncfusion buttons.
        SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

        // settings.json is optional. If it is missing, the configuration is empty and
        // ConfigureServices falls back to the built-in connection string.
        IConfiguration config = new ConfigurationBuilder().SetBasePath(Directory.GetCurrentDirectory()).AddJsonFile("settings.json", optional: true, reloadOnChange: true).Build();
        var services = new ServiceCollection();
        ConfigureServices(services, config);
        ServiceProvider = services.BuildServiceProvider();

        // These handlers cover three cases: UI-thread exceptions, which the app recovers from;
        // exceptions that reach the AppDomain from any thread, which are only reported; and
        // faulted tasks that were never observed.
        DispatcherUnhandledException += App_DispatcherUnhandledException;
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
    }

    private void ConfigureServices(IServiceCollection services, IConfiguration config)
    {
        // Migrate database, settings and logs from the legacy folder to the new folder
        if (VersionUtils.HasLegacyDatabase())
        {
            // The database copy runs first with overwrite: false. If the new folder already holds
            // a database, the copy throws, the empty catch swallows it, and the settings and log
            // copies are skipped. Nothing already in the new folder is ever overwritten.
            try
            {
                var legacyFolder = VersionUtils.GetLegacyLocalAppDataFolder();
                var newFolder = VersionUtils.GetLocalAppDataFolder();

                File.Copy(Path.Combine(legacyFolder, "adfastreporter.db"),
                          Path.Combine(newFolder, "adfastreporter.db"), overwrite: false);

                var legacySettings = Path.Combine(legacyFolder, "userSettings.json");
                if (File.Exists(legacySettings))
                    File.Copy(legacySettings, Path.Combine(newFolder, "userSettings.json"), overwrite: false);

                var legacyLogs = Path.Combine(legacyFolder, "logs");
                if (Directory.Exists(legacyLogs))
                {
                    var newLogs = Path.Combine(newFolder, "logs");
                    // CreateDirectory does nothing when the folder already exists. A log file name
                    // that is already present there throws and stops the remaining copies.
                    Directory.CreateDirectory(newLogs);
                    foreach (var file in Directory.GetFiles(legacyLogs))
                        File.Copy(file, Path.Combine(newLogs, Path.GetFileName(file)), overwrite: false);
                }
            }
            catch { }
        }

        // User settings are looked for in the new folder first and then in the legacy folder, so a
        // custom connection string is still found when the migration copy did not happen.
        var localUserSettingsPath = Path.Combine(VersionUtils.GetLocalAppDataFolder(), "userSettings.json");
        if (!File.Exists(localUserSettingsPath))
        {
            var legacyUserSettings = Path.Combine(VersionUtils.GetLegacyLocalAppDataFolder(), "userSettings.json");
            if (File.Exists(legacyUserSettings))
                localUserSettingsPath = legacyUserSettings;
        }
        // With no user settings file, the SqliteConnection entry from settings.json is used, with
        // %APPDATA% replaced by GetLocalAppDataFolder(). If that entry is absent, the default is
        // used: with the folder at D:\Data it becomes "Data Source=D:\Data\adfastreporter.db".
        if (!File.Exists(localUserSettingsPath))
        {
            DbLocation = config?.GetConnectionString("SqliteConnection")
                ?.Replace("%APPDATA%", VersionUtils.GetLocalAppDataFolder())
                ?? "Data Source=%APPDATA%\\adfastreporter.db".Replace("%APPDATA%", VersionUtils.GetLocalAppDataFolder());
        }
        else
        {
            // Only the user settings file is read here, so its SqliteConnection entry wins over
            // settings.json. If that entry is missing, DbLocation becomes null.
            IConfiguration overrideConfig = new ConfigurationBuilder().AddJsonFile(localUserSettingsPath, optional: true, reloadOnChange: true).Build();
            DbLocation = overrideConfig.GetConnectionString("SqliteConnection");
        }

        // Both the context and its options are scoped, and both context types point at the same
        // database.
        services.AddDbContext<SQLiteDbContext>(options =>
                options.UseSqlite(App.DbLocation).EnableSensitiveDataLogging(),
                ServiceLifetime.Scoped,
                ServiceLifetime.Scoped 
            );

        services.AddDbContext<ReadonlySQLiteDBContext>(options =>
                options.UseSqlite(App.DbLocation).EnableSensitiveDataLogging(),
                ServiceLifetime.Scoped,
                ServiceLifetime.Scoped
            );

        // Register frequently used view models as singletons
        services.AddSingleton<MainViewModel>();
        services.AddSingleton<HomeViewModel>();
        services.AddSingleton<ReportsListViewModel>();
        services.AddSingleton<SettingsViewModel>();
        services.AddSingleton<ChartsViewModel>();
        services.AddSingleton<TasksViewModel>();
        services.AddSingleton<HistoryViewModel>();

        // Register report-related view models as transient
        services.AddTransient<ReportCategoryViewModel>();
        // Transient registrations give a new instance on every resolve, so separately opened
        // reports do not share state.
        services.AddTransient<ReportViewViewModel>();
        services.AddTransient<ReportFormViewModel>();

        // Register dialog view models as singletons
        services.AddSingleton<IDialogFacade, DialogFacade>();
        // Dialog view models are single shared instances, so state from one showing of a dialog is
        // still present the next time it is shown.
        services.AddSingleton<NewFieldDialogViewModel>();
        services.AddSingleton<YesNoQuestionDialogViewModel>();
        services.AddSingleton<CustomizeFieldsDialogViewModel>();
        services.AddSingleton<CustomizeEmailDialogViewModel>();
        services.AddSingleton<SelectContainerDialogViewModel>();
        services.AddSingleton<ConnectionDialogViewModel>();
        services.AddSingleton<UpdateDialogViewModel>();
        services.AddSingleton<ADObjectSelectDialogViewModel>();
        services.AddSingleton<TaskDialogViewModel>();
        services.AddSingleton<RegisterLicenseDialogViewModel>();
        services.AddSingleton<CredentialsDialogViewModel>();
        services.AddSingleton<EditReportNameDialogViewModel>();

        // Register filter value view models as transient
        services.AddTransient<FilterValueControls.StringActionParamViewModel>();
        services.AddTransient<FilterValueControls.ContainerActionParamViewModel>();
        services.AddTransient<FilterValueControls.ScriptActionParamViewModel>();
        services.AddTransient<FilterValueControls.DateActionParamViewModel>();
        services.AddTransient<FilterValueControls.DNActionParamViewModel>();
        services.AddTransient<FilterValueControls.ComboBoxActionParamViewModel>();

        // Register export manager
        services.AddSingleton<ExportManager>();

        // Register main window
        services.AddSingleton<MainWindow>();

        // Register core utilities
        services.AddSingleton<FilterUtils>();
        services.AddSingleton<UserSettingsHelper>();
        services.AddTransient<Generator>();

        // Register license helper
        services.AddSingleton<LicenseHelper>();

        // NIS2 Compliance
        services.AddSingleton<NIS2ComplianceViewModel>();
        services.AddTransient<NIS2EventLogger>();

        // Clearing the providers leaves NLog as the only logging sink, with Debug as the lowest
        // level passed on.
        services.AddLogging(loggingBuilder =>
        {
            loggingBuilder.ClearProviders();
            loggingBuilder.SetMinimumLevel(LogLevel.Debug);
            loggingBuilder.AddNLog(config);
        });
        // If NLog has no configuration, logging is suspended so that log calls do nothing.
        if (NLog.LogManager.Configuration == null)
        {
            NLog.LogManager.SuspendLogging();
        }
    }
    private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    private void Application_Startup(object sender, StartupEventArgs e)
    {
        // GetService returns null when MainWindow is not registered, in which case no window is
        // shown.
        var mainWindow = ServiceProvider.GetService<MainWindow>();
        mainWindow?.Show();
    }

    /// <summary>
    /// Logs the exception, then shows a blocking message box. Setting Handled keeps the dispatcher
    /// running instead of ending the app.
    /// </summary>
    private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        // Log the exception
        Logger?.Error(e.Exception, "Unhandled UI thread exception");

    System.Windows.MessageBox.Show(
        $"An unexpected error occurred:\n\n{e.Exception.Message}\n\nThe application will continue, but please save your work.",
        "Error",
        MessageBoxButton.OK,
        MessageBoxImage.Error);


        // Prevent the application from crashing
        e.Handled = true;
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject is typed as object, so the cast can yield null, and the message then
        // falls back to "Unknown error". This handler only logs and informs the user.
        var exception = e.ExceptionObject as Exception;
        Logger?.Error(exception, "Unhandled domain exception");

        MessageBox.Show(
                $"A fatal error occurred:\n\n{exception?.Message ?? "Unknown error"}",
                "Fatal Error",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
    }

    /// <summary>
    /// Raised for a faulted task whose exception was never awaited or read.
    /// </summary>
    private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
    {
        Logger?.Error(e.Exception, "Unobserved task exception");
        e.SetObserved(); // Prevents the application from crashing
    }
}
