using ADFastReporter.Database;
using ADFastReporter.FieldProcessor;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Net.Sockets;

namespace ADFastReporter.Core;

/// <summary>
/// Runs a report form over a connection: one ReportRecord per directory object the form's filter
/// finds, holding the values of the chosen fields by field Id, and a Report row in
/// GeneratedReports unless the user settings say NoReportLog.
/// </summary>
public class Generator
{
    private const string TYPE_INFO = "Info";
    private const string TYPE_WARN = "Warning";
    private const string TYPE_ERROR = "Error";
    private const string TYPE_TASK = "Task";

    private readonly ILogger<Generator> _log;
    private readonly FilterUtils _filterUtils;
    private readonly UserSettingsHelper _settings;
    private readonly LicenseHelper _license;
    private readonly IServiceScopeFactory _scopeFactory;
    private bool cancelReport;

    /// <summary>
    /// Set for runs whose report is not to be saved (the charts, a task without SaveInDB): no Report row is saved.
    /// </summary>
    public bool NoReportLog { get; set; }

    public event EventHandler<ProgressChangedArgs> ProgressChanged;

    public class ProgressChangedArgs : EventArgs
    {
        public string Progress { get; private set; }
        public string Type { get; private set; }

        public ProgressChangedArgs(string progress, string type)
        {
            Progress = progress;
            Type = type;
        }
    }

    /// <summary>
    /// The outcome of a run. After an error Results holds what was read before it; after a cancel
    /// it is empty.
    /// </summary>
    public class ReportDoneArgs : EventArgs
    {
        public List<ReportRecord> Results { get; set; } = new();
        public string Errors { get; set; } = "";
        public bool Cancelled { get; set; }
        public bool NonReplicatedError { get; set; }
        public string Notes { get; set; } = "";
        public bool ContainsProOnlyFields { get; set; }
        public string FilterDesc { get; set; } = "";
        /// <summary>
        /// Id of the saved Report row; 0 when none was saved.
        /// </summary>
        public int GeneratedReportId { get; set; }
    }

    public Generator(ILogger<Generator> log, FilterUtils filterUtils, UserSettingsHelper settings, LicenseHelper license, IServiceScopeFactory scopeFactory)
    {
        _log = log;
        _filterUtils = filterUtils;
        _settings = settings;
        _license = license;
        _scopeFactory = scopeFactory;
    }

    public void Cancel()
    {
        cancelReport = true;
    }

    /// <summary>
    /// Runs the report after checking the licence: a Pro-only field among the fields shown or in
    /// the form's filter needs a Pro or Trial licence; without one the run ends in a
    /// ProOnlyException, reported with ContainsProOnlyFields.
    /// </summary>
    public ReportDoneArgs Generate(Connection connection, ReportForm reportForm, List<BaseReportField> fields)
    {
        try
        {
            var mode = _license.GetLicenseInfo().Mode;
            if (mode != LicenseInfo.LicenseMode.Pro && mode != LicenseInfo.LicenseMode.Trial)
            {
                var filterTree = reportForm.FilterGroupId != null ? _filterUtils.GetFilterTree(reportForm.FilterGroupId.Value) : null;
                var filterField = FilterUtils.GetCriterias(filterTree).Select(crit => crit.Field).FirstOrDefault(field => field.ProOnly);
                if (filterField != null)
                    throw new ProOnlyException("The report form filter contains a field - " + filterField.DisplayName + ". This field can only be used by AD FastReporter Pro.");
                var proField = fields.FirstOrDefault(field => field.ProOnly);
                if (proField != null)
                    throw new ProOnlyException("The report contains a field - " + proField.DisplayName + ". This field can only be used by AD FastReporter Pro.");
            }
        }
        catch (ProOnlyException ex)
        {
            _log.LogError(ex, "ProOnlyException");
            return new ReportDoneArgs { Errors = ex.Message, ContainsProOnlyFields = true };
        }
        return Run(connection, reportForm, fields);
    }

    /// <summary>
    /// The run itself, after the licence check of Generate.
    /// </summary>
    public ReportDoneArgs Run(Connection connection, ReportForm reportForm, List<BaseReportField> fields)
    {
        var done = new ReportDoneArgs();
        var recordDict = new Dictionary<string, ReportRecord>();
        cancelReport = false;
        BelongsToGroupsHelper.UseGCUniversalGroups = _settings.UseGCUniversalGroups;

        _log.LogInformation("Start: report: " + reportForm.Name + " with fields: " + string.Join(",", fields));
        Stopwatch sw = Stopwatch.StartNew();
        try
        {
            OnProgressChanged("Preparing connection", TYPE_INFO);

            DirectoryContext context = connection.GetContext();
            Domain domain = Domain.GetDomain(context);

            Forest currentForest = null;
            bool version2008 = false;
            try
            {
                currentForest = Forest.GetForest(connection.GetForestContext(domain.Forest.Name));
                // Later functional levels also count as 2008 or newer.
                version2008 = (int)domain.Forest.ForestMode >= (int)ForestMode.Windows2008Forest;
            }
            catch (Exception ex)
            {
                // Without the forest, domain GPO links stay empty; the level is asked of the domain.
                _log.LogError(ex, "Failed to get domain's forest.");
                try
                {
                    version2008 = connection.IsForestMode2008();
                }
                catch (Exception exc)
                {
                    _log.LogError(exc, "Failed to get forest functional level.");
                }
            }

            using DirectoryEntry rootEntry = domain.GetDirectoryEntry();

            // A server context searches that server; otherwise any DC of the domain, and the other
            // DCs are asked later for the non-replicated values.
            string domainControllerName = context.ContextType == DirectoryContextType.DirectoryServer ? context.Name : domain.FindDomainController().Name;

            OnProgressChanged("Preparing filters", TYPE_INFO);
            FilterUtils.FilterParams filterParams = _filterUtils.GetFilterParams(reportForm, fields, rootEntry);
            done.FilterDesc = _filterUtils.GetTextFilter(reportForm);
            string gcIp = filterParams.RequiresGC ? GetGlobalCatalogIp(domain) : "";
            List<string> dcList = filterParams.NonReplicatedFieldList.Count > 0 ? GetOtherDomainControllers(domain, connection, domainControllerName) : new List<string>();
            _log.LogInformation("Search using DC: " + domainControllerName + " and GC: " + gcIp + " and add DC for non replicated: " + string.Join(";", dcList));

            // Fields of local filters that are not shown are read for the check only.
            var localFields = FilterUtils.GetLocalCriterias(filterParams.RootFilterGroup).Select(crit => crit.Field)
                .Where(field => !fields.Any(x => x.Id == field.Id)).DistinctBy(field => field.Id).ToList();
            var readFields = fields.Concat(localFields).ToList();

            string searchPath = rootEntry.Path;
            if (!string.IsNullOrEmpty(connection.Container))
                searchPath = searchPath.Substring(0, searchPath.IndexOf('/', "LDAP://".Length) + 1) + connection.Container;
            string username = connection.UseCurrentUser ? null : connection.Username;
            string password = connection.UseCurrentUser ? null : connection.Password;

            using DirectoryEntry searchRoot = new DirectoryEntry(searchPath, username, password, AuthenticationTypes.Secure);
            using DirectorySearcher searcher = new DirectorySearcher(searchRoot);
            // A page size turns on paged search, so results beyond the server's size limit come too.
            searcher.PageSize = 1000;
            searcher.Tombstone = filterParams.IncludeDeletedObjects;
            searcher.CacheResults = false;
            searcher.SearchScope = connection.SearchLevel;
            searcher.Filter = filterParams.LdapFilter;
            var names = readFields.SelectMany(field => (field.ExtraNames ?? []).Prepend(field.Name)).Concat(filterParams.FieldsForLocalFiltering);
            if (filterParams.IncludeDeletedObjects)
                names = names.Append("isDeleted");
            foreach (string name in names)
            {
                if (!string.IsNullOrEmpty(name) && !searcher.PropertiesToLoad.Contains(name))
                    searcher.PropertiesToLoad.Add(name);
            }

            var fieldParams = new FieldParams(new Dictionary<int, string>(), connection, domainControllerName, _settings.DNFormat,
                filterParams.IncludeDeletedObjects, rootEntry, gcIp, new Dictionary<string, List<string>>(), new Dictionary<string, ManagerData>(),
                version2008, currentForest, new DomainSettings(rootEntry));
            var factory = new FieldProcessorFactory(_log);

            _log.LogInformation("Starting search using LDAP filter: " + searcher.Filter + "; Show deleted objects = " + searcher.Tombstone);
            OnProgressChanged("Starting LDAP search", TYPE_INFO);
            using (SearchResultCollection results = searcher.FindAll())
            {
                foreach (SearchResult result in results)
                {
                    if (cancelReport)
                        break;
                    OnProgressChanged("Data processing for '" + result.Path + "'", TYPE_TASK);
                    var record = new ReportRecord();
                    foreach (BaseReportField field in readFields)
                        record.FieldItems[field.Id] = GetFieldValue(factory, field, result, fieldParams, rootEntry, record);
                    recordDict[GetDN(result.Path)] = record;
                }
            }

            if (!cancelReport && dcList.Count > 0)
                done.NonReplicatedError = DoNonReplicatedAttributes(searcher, searchPath, dcList, username, password, recordDict, filterParams.NonReplicatedFieldList, factory, fieldParams);

            // Local filters wait for the values of every DC.
            if (!cancelReport && filterParams.NeedLocalFiltering)
            {
                foreach (string dn in recordDict.Where(x => !_filterUtils.DoLocalFilter(x.Value, filterParams.RootFilterGroup)).Select(x => x.Key).ToList())
                    recordDict.Remove(dn);
            }

            foreach (ReportRecord record in recordDict.Values)
                foreach (BaseReportField field in localFields)
                    record.FieldItems.Remove(field.Id);

            if (!cancelReport)
            {
                done.Results = recordDict.Values.ToList();
                if (done.NonReplicatedError)
                    done.Notes = "Non-replicated fields: '" + string.Join(", ", filterParams.NonReplicatedFieldList) +
                        "' can be inaccurate because there were problems to get needed attributes from all domain controllers.";

                OnProgressChanged("Saving report", TYPE_TASK);
                if (!_settings.NoReportLog && !NoReportLog)
                    done.GeneratedReportId = SaveReport(connection, reportForm, done);
            }
        }
        catch (Exception ex)
        {
            done.Errors = ex.Message;
            done.Results = recordDict.Values.ToList();
            _log.LogError(ex, "Report generation failed");
        }
        finally
        {
            if (cancelReport)
            {
                done.Cancelled = true;
                done.Results = new List<ReportRecord>();
            }
            _log.LogInformation(string.Format("Done. {0} records, elapsed time {1}", done.Results.Count, sw.Elapsed));
        }
        return done;
    }

    /// <summary>
    /// Reads the non-replicated fields again from every other DC with the same search and lets
    /// their processors merge the values (e.g. the latest logon wins). Returns true when a DC
    /// could not be read.
    /// </summary>
    private bool DoNonReplicatedAttributes(DirectorySearcher searcher, string searchPath, List<string> dcList, string username, string password,
        Dictionary<string, ReportRecord> recordDict, List<BaseReportField> nonReplicatedFields, FieldProcessorFactory factory, FieldParams fieldParams)
    {
        bool nonReplicatedError = false;
        OnProgressChanged("Data processing for non-replicated attributes", TYPE_INFO);
        foreach (string dc in dcList)
        {
            OnProgressChanged("Trying to connect to '" + dc + "'", TYPE_TASK);
            // The per-DC caches of the processors are keyed by this name.
            fieldParams.domainControllerName = dc;
            try
            {
                using DirectoryEntry dcRoot = new DirectoryEntry("LDAP://" + dc + "/" + GetDN(searchPath), username, password, AuthenticationTypes.Secure);
                searcher.SearchRoot = dcRoot;
                using SearchResultCollection results = searcher.FindAll();
                foreach (SearchResult result in results)
                {
                    if (cancelReport)
                        return nonReplicatedError;
                    if (recordDict.TryGetValue(GetDN(result.Path), out ReportRecord record))
                    {
                        foreach (BaseReportField field in nonReplicatedFields)
                            record.FieldItems[field.Id] = GetFieldValue(factory, field, result, fieldParams, dcRoot, record);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Unexpected exception on non-replicated attribute processing for DC = " + dc);
                OnProgressChanged("Unexpected error while searching non-replicated attributes in " + dc, TYPE_ERROR);
                nonReplicatedError = true;
            }
        }
        return nonReplicatedError;
    }

    /// <summary>
    /// A field whose attribute and extra attributes all came back empty is blank; a value that
    /// fails to convert is blank too, so one bad attribute does not stop the record.
    /// </summary>
    private object GetFieldValue(FieldProcessorFactory factory, BaseReportField field, SearchResult result, FieldParams fieldParams, DirectoryEntry directoryEntry, ReportRecord record)
    {
        try
        {
            if (!string.IsNullOrEmpty(field.Name) && !result.Properties.Contains(field.Name) && !(field.ExtraNames ?? []).Any(result.Properties.Contains))
                return "";
            return factory.GetProcessor(field.DataType).GetValue(field, result, fieldParams, directoryEntry, record);
        }
        catch (Exception ex)
        {
            _log.LogError(ex, string.Format("Unexpected exception with field - name = '{0}', display name = '{1}', field id '{2}'", field.Name, field.DisplayName, field.Id));
            return "";
        }
    }

    /// <summary>
    /// The DCs of the domain other than the one searched; when the connection names DCs, only
    /// those.
    /// </summary>
    private List<string> GetOtherDomainControllers(Domain domain, Connection connection, string domainControllerName)
    {
        var dcList = new List<string>();
        try
        {
            foreach (DomainController dc in domain.DomainControllers)
            {
                if (!domainControllerName.Equals(dc.Name) && (connection.DomainControllers.Count == 0 || connection.DomainControllers.Any(x => x.Name == dc.Name)))
                    dcList.Add(dc.Name);
            }
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Failed to locate all domain controllers.");
            OnProgressChanged("Failed to locate all domain controllers", TYPE_WARN);
        }
        return dcList;
    }

    /// <summary>
    /// The first non-loopback IPv4 address of a global catalog with the GC port; empty when none
    /// is found, so GC reads go to the default server.
    /// </summary>
    private string GetGlobalCatalogIp(Domain domain)
    {
        try
        {
            GlobalCatalog gc = domain.Forest.FindGlobalCatalog();
            IPAddress address = Dns.GetHostEntry(gc.Name).AddressList.FirstOrDefault(addr => addr.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(addr));
            if (address != null)
                return address + ":3268";
            _log.LogWarning("Global catalog IP not found for GC '" + gc.Name + "'");
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Failed to locate domain global catalog.");
            OnProgressChanged("Failed to locate domain global catalog", TYPE_WARN);
        }
        return "";
    }

    /// <summary>
    /// Saves the run as a Report row; the records' values only when SaveReportsWithResults is on.
    /// The NIS2 compliance view dates its checks from the rows of the RF_NIS2_* forms.
    /// </summary>
    private int SaveReport(Connection connection, ReportForm reportForm, ReportDoneArgs done)
    {
        using var scope = _scopeFactory.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<SQLiteDbContext>();
        var report = new Report
        {
            Created = DateTime.Now,
            CreatedBy = Environment.UserName,
            ConnectionId = connection.Id,
            ReportFormId = reportForm.Id,
            Values = _settings.SaveReportsWithResults ? done.Results.Select(record => record.FieldItems).ToList() : new List<Dictionary<int, object>>(),
            RecordCount = done.Results.Count,
            FilterDesc = done.FilterDesc,
            Notes = done.Notes,
            Errors = done.Errors
        };
        if (reportForm.Code != null && reportForm.Code.StartsWith("RF_NIS2_"))
        {
            report.NIS2Category = NIS2EventCategory.ComplianceCheck;
            report.NIS2Severity = done.Results.Count > 0 ? NIS2Severity.Medium : NIS2Severity.Low;
        }
        db.GeneratedReports.Add(report);
        db.SaveChanges();
        return report.Id;
    }

    /// <summary>
    /// "LDAP://dc.host.com/CN=TEST" gives "CN=TEST".
    /// </summary>
    private static string GetDN(string path)
    {
        if (path.StartsWith("LDAP://"))
            path = path.Substring("LDAP://".Length);
        return path.Substring(path.IndexOf('/') + 1);
    }

    protected void OnProgressChanged(string progress, string type)
    {
        ProgressChanged?.Invoke(this, new ProgressChangedArgs(progress, type));
    }
}
