/*
 * Runs one Active Directory report. Generate finds the domain and a domain controller, and when
 * needed a global catalog and the other domain controllers. It turns the report's filters into one
 * LDAP filter and runs a paged search, and each result becomes a ReportRecord keyed by
 * distinguished name. GetFieldValue converts each requested attribute by its field's DataType,
 * calling membership, manager, GPO, logon and child-count helpers that cache their work on the
 * record and in instance dictionaries. Fields that are not replicated are recomputed from a repeat
 * search on each other domain controller, with per-DC values stored under keys built from
 * domainControllerName. Local filter groups are checked in memory, the result goes to the report
 * log, and ProgressChanged and ReportDone are raised on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Domain = System.DirectoryServices.ActiveDirectory.Domain;
using System.Diagnostics;


namespace ADFastReporterLib
{
  /// <summary>
  /// One instance holds one report definition and its connection. The lookup caches created in the
  /// constructor live as long as the instance, so repeated Generate calls reuse manager, primary
  /// group, group and GPO name lookups. recordDict and NonReplicatedFieldList are rebuilt at the
  /// start of every run.
  /// </summary>
  public class Generator
  {
    /// <summary>
    /// Report form whose Filters and Name drive the run. Its base filter is placed in front of the
    /// generated LDAP filter.
    /// </summary>
    private ReportForm selectedReport;
    private Connection connection;
    /// <summary>
    /// Fields shown in the report. Each one is loaded with its Name and ExtraNames and converted
    /// into record.FieldItems under its _ID.
    /// </summary>
    private List<ReportField> FieldList;

    /// <summary>
    /// Message of the last exception caught by Generate. It is handed to listeners as
    /// ReportDoneArgs.Errors and stays null when nothing failed.
    /// </summary>
    private string GenerationErrors;

    /// <summary>
    /// When true, SaveReportLog writes nothing to the database.
    /// </summary>
    private bool NoReportLog;

    /// <summary>
    /// Format code passed to ADHelper.ProcessDN for every distinguished name the report outputs.
    /// </summary>
    private int DNFormat;

    /// <summary>
    /// Backing delegate for the public event. The explicit accessors only forward add and remove to
    /// it.
    /// </summary>
    private event EventHandler<ProgressChangedArgs> progressChanged;
    public event EventHandler<ProgressChangedArgs> ProgressChanged
    {
      add
      {
        progressChanged += value;
      }
      remove
      {
        progressChanged -= value;
      }
    }

    private event EventHandler<ReportDoneArgs> reportDone;
    public event EventHandler<ReportDoneArgs> ReportDone
    {
      add
      {
        reportDone += value;
      }
      remove
      {
        reportDone -= value;
      }
    }

    /// <summary>
    /// Listeners run synchronously on the thread that runs Generate. The Type argument is one of
    /// the TYPE_ constants below.
    /// </summary>
    protected void OnProgressChanged(ProgressChangedArgs e)
    {
      if (progressChanged != null)
        progressChanged(this, e);
    }

    /// <summary>
    /// Raised once per Generate call from its finally block, so it also fires after an error or a
    /// cancel.
    /// </summary>
    protected void OnReportDone(ReportDoneArgs e)
    {
      if (reportDone != null)
        reportDone(this, e);
    }



    /// <summary>
    /// Set only when a ProOnlyException reaches Generate's catch. It is reported as
    /// ReportDoneArgs.ContainsProOnlyFields.
    /// </summary>
    private bool ProOnlyFields;

    /// <summary>
    /// Set while the filter is built if any filter group is local. Records are then tested with
    /// DoLocalFilters after their values are read.
    /// </summary>
    private bool DoLocalFiltering;

    /// <summary>
    /// Domain root entry. Generate disposes it at the end of its using block, and the helpers that
    /// search under it (GPO OUs, primary group members, managed accounts, password and lockout
    /// policy) run only from record processing inside that block.
    /// </summary>
    private DirectoryEntry rootEntry;

    /// <summary>
    /// Domain controllers other than domainControllerName that are queried again for non-replicated
    /// fields. It is empty when the report has none.
    /// </summary>
    private List<string> dcList;

    /// <summary>
    /// Records of the current run, keyed by the DN taken from each result path. The non-replicated
    /// pass matches results from other domain controllers to records through this key.
    /// </summary>
    private Dictionary<string, ReportRecord> recordDict;

    private List<ReportField> NonReplicatedFieldList;

    /// <summary>
    /// Server used for binds and rootDSE reads. DoNonReplicatedAttributes reassigns it to each DC
    /// in turn, so the per-DC keys ("&lt;dc&gt;_lastlogon", "&lt;dc&gt;_badpasswordtime") that the
    /// logon helpers write name the DC being read.
    /// </summary>
    private string domainControllerName = "";

    /// <summary>
    /// Global catalog address as "ip:3268", or empty when no catalog was found or none was needed.
    /// Group-type, universal-group and member lookups bind through it.
    /// </summary>
    private string gcIp = "";

    private string ReportLogNotes = "";

    /// <summary>
    /// MinValue means the domain policy has not been read yet. It is loaded on first use by a
    /// PasswordExpiryDateTime field. A domain without maxPwdAge leaves it at MinValue, so the
    /// lookup repeats for each record that needs it.
    /// </summary>
    private TimeSpan maxPwdAge = TimeSpan.MinValue;

    /// <summary>
    /// Same lazy MinValue scheme as maxPwdAge, read by LockoutTime fields.
    /// </summary>
    private TimeSpan lockoutDuration = TimeSpan.MinValue;

    /// <summary>
    /// True when a filter or field uses isDeleted. It turns on tombstone search, and IsDeleted
    /// returns false for every result while it is false.
    /// </summary>
    private bool includeDeletedObjects;

    /// <summary>
    /// Set by Cancel and cleared at the start of Generate. The loops poll it between records,
    /// fields and members.
    /// </summary>
    private bool CancelReport;

    /// <summary>
    /// True when the forest functional level is Windows Server 2008 or later.
    /// PasswordExpiryDateTime then reads the field's own attribute before falling back to
    /// pwdLastSet plus maxPwdAge.
    /// </summary>
    private bool version2008;

    /// <summary>
    /// Set when any extra domain controller could not be reached or searched. SaveReportLog then
    /// adds a note that the non-replicated fields may be inaccurate.
    /// </summary>
    private bool NonReplicatedError;

    /// <summary>
    /// Cached manager account information
    /// </summary>
    private Dictionary<string, ManagerData> ManagerCache;

    /// <summary>
    /// Primary group DN by primary group ID, filled through ADHelper.GetPrimaryGroup and shared by
    /// all records.
    /// </summary>
    private Dictionary<int, string> PrimaryGroupCache;

    /// <summary>
    /// Cached inherited memberships. Group DN with list of parent group DNs
    /// </summary>
    private Dictionary<string, List<string>> GroupCache;

    /// <summary>
    /// DN for site with gPLink and list of linked GPO DNs
    /// </summary>
    private Dictionary<string, List<string>> SiteGPOLinkCache;

    /// <summary>
    /// DN for OU with gPLink and list of linked GPO DNs
    /// </summary>
    private Dictionary<string, List<string>> OUGPOLinkCache;

    /// <summary>
    /// Domain name with gPLink and list of linked GPO DNs
    /// </summary>
    private Dictionary<string, List<string>> DomainGPOLinkCache;

    /// <summary>
    /// Cached list GPO displayNames. DN as key and gPCDisplayName as value
    /// </summary>
    private Dictionary<string, string> GPONameCache;

    /// <summary>
    /// IDs of fields that were read only because a local filter needed them. They are passed to
    /// DBHelper.SaveReportLog beside the records.
    /// </summary>
    private HashSet<int> tempFieldIds;

    /// <summary>
    /// Forest of the connected domain, or null when it could not be resolved. GetGPOLinkedDomains
    /// then returns without reading domains.
    /// </summary>
    private Forest currentForest;

    /// <summary>
    /// Filter groups built by Generate from the report filters. Groups are ANDed together and the
    /// filters inside one group are ORed.
    /// </summary>
    private List<FilterGroup> reportFilterGroups;

    #region log data constants

    /// <summary>
    /// Values for ProgressChangedArgs.Type.
    /// </summary>
    private const string TYPE_INFO = "Info";
    private const string TYPE_WARN = "Warning";
    private const string TYPE_ERROR = "Error";
    private const string TYPE_TASK = "Task";

    #endregion


    /// <summary>
    /// Manager description and capitalized schema class. It is cached per manager DN so that
    /// records sharing a manager bind to it once.
    /// </summary>
    private class ManagerData
    {
      public string AccountType { get; private set; }
      public string Description { get; private set; }

      public ManagerData(string accType, string desc)
      {
        AccountType = accType;
        Description = desc;
      }
    }

    /// <summary>
    /// One progress message with its Type: Info, Warning, Error or Task.
    /// </summary>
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
    /// Outcome handed to ReportDone and returned by Generate. Results is empty when the run was
    /// cancelled.
    /// </summary>
    public class ReportDoneArgs : EventArgs
    {
      public List<ReportRecord> Results { get; set; }
      public string Errors { get; set; }
      public bool Cancelled { get; set; }
      public bool NonReplicatedError { get; set; }
      public string Notes { get; set; }
      public bool ContainsProOnlyFields { get; set; }

      public ReportDoneArgs(List<ReportRecord> result, string errors, bool cancel, bool nonReplicatedError, string notes, bool proOnlyFields)
      {
        Results = result;
        Errors = errors;
        Cancelled = cancel;
        NonReplicatedError = nonReplicatedError;
        Notes = notes;
        ContainsProOnlyFields = proOnlyFields;
      }
    }

    /// <summary>
    /// Generator class constructor
    /// </summary>
    /// <param name="conn">Connection object</param>
    /// <param name="report">ReportForm object</param>
    /// <param name="fieldList">List of used report fields</param>
    /// <param name="noReportLog">True if report output to log should not be saved. False otherwise.</param>
    public Generator(
      Connection conn, 
      ReportForm report, 
      List<ReportField> fieldList, 
      bool noReportLog,
      int dnFormat)
    {
      // The site, OU and domain GPO link caches are not created here. Null in those fields means
      // "not loaded yet", and GetGPOLinkedSites, GetGPOLinkedOU and GetGPOLinkedDomains fill each
      // of them on first use.
      selectedReport = report;
      connection = conn;
      FieldList = fieldList;
      NoReportLog = noReportLog;
      DNFormat = dnFormat;

      ManagerCache = new Dictionary<string, ManagerData>();
      PrimaryGroupCache = new Dictionary<int, string>();
      GroupCache = new Dictionary<string, List<string>>();
      GPONameCache = new Dictionary<string, string>();
      tempFieldIds = new HashSet<int>();
      reportFilterGroups = new List<FilterGroup>();
    }

    /// <summary>
    /// Only raises the flag. Generate stops at its next check, raises ReportDone with an empty
    /// result list and Cancelled set, and returns null.
    /// </summary>
    public void Cancel()
    {
      CancelReport = true;
    }

    /// <summary>
    /// Runs Generate and drops its return value, so callers get the outcome only through
    /// ReportDone. It has the shape of a parameterless void method for places that need one.
    /// </summary>
    public void GenerateVoid()
    {
      Generate();
    }

    /// <summary>
    /// Run report
    /// </summary>
    public ReportDoneArgs Generate()
    {
      // Stays null when the run is cancelled inside the result loops. Those paths return null from
      // inside try, and the finally block still raises ReportDone with an empty list.
      ReportDoneArgs finishData = null;

      CancelReport = false;
      // Fresh per run. IncludesNonReplicated below adds to NonReplicatedFieldList, so it must be
      // created before that call.
      recordDict = new Dictionary<string, ReportRecord>();
      NonReplicatedFieldList = new List<ReportField>();

      Logger.WriteLog(
        "Start: report: " + selectedReport.Name + " with fields: " + string.Join(",", FieldList) );
      DateTime start = DateTime.Now;
      try
      {
        OnProgressChanged(new ProgressChangedArgs("Preparing connection", TYPE_INFO));

        DirectoryContext context = null;
        Domain domain = null;
        try
        {
          context = connection.GetContext();
          domain = Domain.GetDomain(context);
        }
        catch (NotImplementedException ex)
        {
          // Mono has no System.DirectoryServices.ActiveDirectory: the connection's server is
          // searched, and the domain, forest and DC lookups below fail and are logged.
          ExceptionHelperLog.Log(ex, "Failed to get domain.");
        }

#region get domain data
        // When domain is null, domain.Forest throws inside this try. The catch then asks the
        // connection for the forest level instead, and version2008 stays false if that fails too.
        version2008 = false;
        try
        {
          currentForest = Forest.GetForest(connection.GetForestContext(domain.Forest.Name));
          version2008 = (int)domain.Forest.ForestMode >= (int)System.DirectoryServices.ActiveDirectory.ForestMode.Windows2008Forest;
        }
        catch (Exception ex)
        {
          ExceptionHelperLog.Log(ex, "Failed to get domain's forest.");
          try
          {
            version2008 = connection.IsForestMode2008();
          }
          catch (Exception exc)
          {
            ExceptionHelperLog.Log(exc, "Failed to get forest functional level.");
          }
        }

        // Without a domain object, the root entry comes straight from the connection settings.
        rootEntry = domain != null ? domain.GetDirectoryEntry() : connection.GetRootEntry();

        // Three cases. Without a domain the connection's server is used. If the context already
        // names a server, that server is used. Otherwise any domain controller the domain locator
        // finds is used.
        if (domain == null)
          domainControllerName = connection.Server;
        else if (context.ContextType == DirectoryContextType.DirectoryServer)
          domainControllerName = context.Name;
        else
          domainControllerName = domain.FindDomainController().Name;

        // The global catalog is looked up only when some filter field or report field has UseGC. A
        // failure here is logged and shown as a warning, and the run goes on with an empty gcIp.
        if (RequiresGC(selectedReport.Filters, FieldList))
        {
          string gcName = "";
          try
          {
            using (GlobalCatalog gc = domain.Forest.FindGlobalCatalog())
            {
              if (gc != null)
              {
                gcName = gc.Name;
                // Takes the first IPv4 address that is not loopback and appends the global catalog
                // LDAP port. IPv6 addresses are never used here.
                foreach (IPAddress addr in Dns.GetHostEntry(gcName).AddressList)
                {
                  if (addr.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(addr))
                  {
                    gcIp = addr.ToString() + ":3268";
                    break;
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            Logger.WriteLog("Failed to locate domain global catalog.", ex);
            OnProgressChanged(new ProgressChangedArgs("Failed to locate domain global catalog", TYPE_WARN));
          }

          if (string.IsNullOrEmpty(gcIp))
            Logger.WriteLog("Global catalog IP not found for GC '" + gcName + "'");
        }

        bool nonReplicatedSearch = false;
        dcList = new List<string>();
        // Also fills NonReplicatedFieldList as a side effect. A true result means some field must
        // be read from every domain controller.
        if (IncludesNonReplicated(selectedReport.Filters, FieldList))
        {
          nonReplicatedSearch = true;

          // get not tombstoned attributes values
          try
          {
            //Generate DC list
            /* Select only necessary DCs if site is specified. */
            string[] DCnames = connection.GetDomainControllers();
            // Every DC of the domain except the main one is added. If the connection returns a
            // non-empty DC list, only DCs whose names match an entry exactly are kept. For
            // example, with DCs dc1, dc2 and dc3, main dc1 and list {dc3}, dcList becomes {dc3}.
            foreach (DomainController DC in domain.DomainControllers)
            {
              if (!domainControllerName.Equals(DC.Name))
              {
                if (DCnames != null && DCnames.Length > 0)
                {
                  foreach (string name in DCnames)
                  {
                    if (name == DC.Name)
                    {
                      dcList.Add(DC.Name);
                      break;
                    }
                  }
                }
                else
                  dcList.Add(DC.Name);
              }
            }
          }
          catch (Exception ex)
          {
            Logger.WriteLog("Failed to locate all domain controllers.", ex);
            OnProgressChanged(new ProgressChangedArgs("Failed to locate all domain controllers", TYPE_WARN));
          }
        }

        Logger.WriteLog("Search using DC: " + domainControllerName + " and GC: " + gcIp + " and add DC for non replicated: " + string.Join(";", dcList.ToArray()));

        using (rootEntry)
        {
#endregion

          OnProgressChanged(new ProgressChangedArgs("Preparing filters", TYPE_INFO));

          // Separate entry so that a container path can replace the root path. Null username and
          // password make the bind use the current Windows identity.
          using (DirectoryEntry searchRoot = new DirectoryEntry())
          {
            searchRoot.AuthenticationType = AuthenticationTypes.Secure;
            searchRoot.Username = connection.UseCurrentUser ? null : connection.Username;
            searchRoot.Password = connection.UseCurrentUser ? null : connection.Password;
            searchRoot.Path = rootEntry.Path;

            if (!string.IsNullOrEmpty(connection.Container))
            {
              if (searchRoot.Path.StartsWith("LDAP"))
              {
                string path = searchRoot.Path.Substring(7);
                path = path.Substring(0, path.IndexOf("/") + 1) + connection.Container;
                searchRoot.Path = "LDAP://" + path;
              }
              else
                Logger.WriteLog("Unexpected searcher path. " + searchRoot.Path + ". Not possible to set container path.");
            }

            using (DirectorySearcher searcher = new DirectorySearcher(searchRoot))
            {
              // A non-zero page size makes the searcher fetch results page by page, so the result
              // count is not capped by the server's size limit.
              searcher.PageSize = 1000;

              includeDeletedObjects = IncludeDeletedObjects(selectedReport.Filters, FieldList);
              // Tombstone search is turned on only when isDeleted is part of the report.
              if (includeDeletedObjects)
                SetTombstone(searcher);
              searcher.CacheResults = false;

              // Each attribute is added once, including the extra attributes some field types need
              // to compute their value.
              foreach (ReportField curField in FieldList)
              {
                if (!string.IsNullOrEmpty(curField.Name) && !searcher.PropertiesToLoad.Contains(curField.Name))
                  searcher.PropertiesToLoad.Add(curField.Name);
                if (curField.ExtraNames != null)
                {
                  foreach (string extraName in curField.ExtraNames)
                  {
                    if (!searcher.PropertiesToLoad.Contains(extraName))
                      searcher.PropertiesToLoad.Add(extraName);
                  }
                }
              }

              // IsDeleted reads this attribute, so it must be loaded whenever deleted objects are
              // included.
              if (includeDeletedObjects && !searcher.PropertiesToLoad.Contains("isDeleted"))
                searcher.PropertiesToLoad.Add("isDeleted");

              // FilterLink 0 starts a new group. -1 and 1 join the current group, creating the
              // first one if none exists. For links [-1, 1, 0] the filters A, B and C form groups
              // {A, B} and {C}, which gives (&base(|AB)C). A group turns local as soon as any of
              // its filters is local, and then none of its filters go into the LDAP query.
              foreach (ReportFilter curFilter in selectedReport.Filters)
              {
                if (curFilter.FilterLink == -1 || curFilter.FilterLink == 1)
                {
                  if (reportFilterGroups.Count == 0)
                    reportFilterGroups.Add(new FilterGroup());

                  reportFilterGroups[reportFilterGroups.Count - 1].Group.Add(curFilter);

                  if (curFilter.LocalFilter)
                    reportFilterGroups[reportFilterGroups.Count - 1].LocalGroup = true;
                }
                else if (curFilter.FilterLink == 0)
                {
                  reportFilterGroups.Add(new FilterGroup());
                  reportFilterGroups[reportFilterGroups.Count - 1].Group.Add(curFilter);
                  reportFilterGroups[reportFilterGroups.Count - 1].LocalGroup = curFilter.LocalFilter;
                }
              }

              StringBuilder sb = new StringBuilder();

              {
                // Stays true unless a non-local filter uses an AccountType field. In that case the
                // report's base filter is left out of the query.
                bool IsNot2008Filter = true;

                foreach (FilterGroup curGroup in reportFilterGroups)
                {
                  if (!curGroup.LocalGroup)
                  {
                    // A group with one filter is written without an OR wrapper.
                    if (curGroup.Group.Count > 1)
                      sb.Append("(|");

                    foreach (ReportFilter curFilter in curGroup.Group)
                    {
                      // Thrown before any search runs. Generate's ProOnlyException catch records
                      // the message and sets ProOnlyFields.
                      if (curFilter.Field.ProOnly)
                        throw new ProOnlyException("The report form filter contains a field - " + curFilter.Field.DisplayName + ". This field can only be used by AD FastReporter Pro.");

                      if (curFilter.Field.DataType == (int)ReportField.DataTypes.AccountType)
                        IsNot2008Filter = false;

                      sb.Append(curFilter.GetLdapFilter(rootEntry, selectedReport.ReportTypeId));
                    }

                    if (curGroup.Group.Count > 1)
                      sb.Append(")");
                  }
                  else
                  {
                    // Local filters are not sent to the server. Their attributes are only added to
                    // the load list so that DoLocalFilters can test the converted values later.
                    DoLocalFiltering = true;

                    foreach (ReportFilter curFilter in curGroup.Group)
                    {
                      if (curFilter.Field.ProOnly)
                        throw new ProOnlyException("The report form filter contains a field - " + curFilter.Field.DisplayName + ". This field can only be used by AD FastReporter Pro.");

                      if (!searcher.PropertiesToLoad.Contains(curFilter.Field.Name))
                        searcher.PropertiesToLoad.Add(curFilter.Field.Name);

                      if (curFilter.Field.ExtraNames != null)
                      {
                        foreach (string extraName in curFilter.Field.ExtraNames)
                        {
                          if (!searcher.PropertiesToLoad.Contains(extraName))
                            searcher.PropertiesToLoad.Add(extraName);
                        }
                      }

                    }
                  }
                }

                // With the base filter the query is "(&" + base + groups + ")". Without it the
                // groups alone are wrapped in "(&...)", and an empty builder leaves the filter
                // empty.
                if (IsNot2008Filter)
                {
                  sb.Insert(0, "(&" + selectedReport.GetBaseFilter(includeDeletedObjects));
                  sb.Append(")");
                }
                else if (sb.Length > 0)
                {
                  sb.Insert(0, "(&");
                  sb.Append(")");
                }

                searcher.Filter = sb.ToString();

                Logger.WriteLog("Starting search using LDAP filter: " + searcher.Filter + "; Show deleted objects = " + includeDeletedObjects);
                OnProgressChanged(new ProgressChangedArgs("Starting LDAP search", TYPE_INFO));

                // The collection pages through results as it is enumerated below. The stopwatch
                // after it therefore times the paging and conversion, not only the first request.
                SearchResultCollection searchResultCollection = searcher.FindAll();

                Stopwatch sw = Stopwatch.StartNew();

                using (searchResultCollection)
                {
                  if (!CancelReport)
                  {
                    foreach (SearchResult curResult in searchResultCollection)
                    {
                      if (!CancelReport)
                      {
                        ReportRecord record = new ReportRecord(false, null);
                        OnProgressChanged(new ProgressChangedArgs("Data processing for '" + curResult.Path + "'", TYPE_TASK));
                        // Fills record.FieldItems for every report field and for local-filter
                        // fields that are not also report fields.
                        GetFields(curResult, record, rootEntry);

                        // the record will be eliminated if local filtering exist and doesn't fit the report filters
                        // we don't need to recalculate non-replicated data to check the filter
                        bool saveRecord = true;
                        // When non-replicated fields exist, their values are incomplete until
                        // every DC has been read. Filtering waits for that and runs once after
                        // DoNonReplicatedAttributes.
                        if (!nonReplicatedSearch && DoLocalFiltering)
                          saveRecord = DoLocalFilters(record);

                        if(saveRecord)
                          recordDict.Add(GetDN(curResult.Path), record);
                      }
                      else
                        return null;
                    }
                  }
                }

                if (!CancelReport)
                {
                  if (nonReplicatedSearch)
                  {
                    // Reuses the searcher, so the other DCs are queried with the same attributes,
                    // page size, tombstone setting and filter.
                    DoNonReplicatedAttributes(searcher, searcher.Filter);

                    if (DoLocalFiltering)
                    {
                      // Keys are collected first and removed afterwards, because removing entries
                      // from a Dictionary while enumerating its keys throws.
                      List<string> removeList = new List<string>();
                      foreach (string dn in recordDict.Keys)
                      {
                        if (!CancelReport)
                        {
                          if (!DoLocalFilters(recordDict[dn]))
                            removeList.Add(dn);
                        }
                        else
                          return null;
                      }

                      foreach (string dn in removeList)
                        recordDict.Remove(dn);
                    }
                  }

                }
                else
                  return null;

                sw.Stop();
                // Average per kept record. For example, 2000 ms over 400 records logs 5 ms. Zero
                // kept records logs 0 instead of dividing by zero.
                Logger.WriteLog(string.Format("Total time {0} ms, average for one record {1} ms",
                  sw.Elapsed.TotalMilliseconds, recordDict.Count > 0 ? sw.Elapsed.TotalMilliseconds / (double)recordDict.Count : 0));
              }
            }
          }
        }

        if (!CancelReport)
        {
          OnProgressChanged(new ProgressChangedArgs("Saving report", TYPE_TASK));
          // Only reached without a cancel. Errors caught below skip the save, because control
          // jumps straight to the catch.
          SaveReportLog(recordDict.Values.ToList());
        }

      }
      catch (InvalidOperationException ex)
      {
        // Every failure is turned into a message in GenerationErrors. The finally block still
        // reports the records gathered before the failure.
        GenerationErrors = ex.Message;
        Logger.WriteLog("InvalidOperationException", ex);
      }
      catch (NotSupportedException ex)
      {
        GenerationErrors = ex.Message;
        Logger.WriteLog("NotSupportedException", ex);
      }
      catch (ProOnlyException ex)
      {
        ProOnlyFields = true;
        GenerationErrors = ex.Message;
        Logger.WriteLog("ProOnlyException", ex);
      }
      catch (Exception ex)
      {
        GenerationErrors = ex.Message;
        Logger.WriteLog("Unexpected exception", ex);
      }
      finally
      {
        // A cancelled run reports no records, even those already processed.
        if (CancelReport)
          recordDict = new Dictionary<string, ReportRecord>();

        finishData = new ReportDoneArgs(recordDict.Values.ToList(), GenerationErrors, CancelReport, NonReplicatedError, ReportLogNotes, 
          ProOnlyFields);
        OnReportDone(finishData);

        // Only the hours, minutes and seconds parts of the elapsed time are logged.
        Logger.WriteLog("Done. Elapsed time: " + DateTime.Now.Subtract(start).Hours + " hours " + DateTime.Now.Subtract(start).Minutes + " minutes " + DateTime.Now.Subtract(start).Seconds + " seconds");
      }

      return finishData;
    }

    /// <summary>
    /// Repeats the main search on each DC in dcList and recomputes every non-replicated field for
    /// results whose DN is already in recordDict. Results for other DNs are ignored. Setting
    /// domainControllerName first makes the logon and bad-password helpers compare this DC's values
    /// with the best value kept from earlier DCs.
    /// </summary>
    private void DoNonReplicatedAttributes(DirectorySearcher directorySearcher, string baseFilter)
    {
      if (dcList == null)
        return;

      // DN of the domain root. The repeat search starts there even when a container was set, but
      // only DNs already in recordDict are updated.
      string dn = GetDN(rootEntry.Path);

      OnProgressChanged(new ProgressChangedArgs("Data processing for non-replicated attributes", TYPE_INFO));
      foreach (string dc in dcList)
      {
        OnProgressChanged(new ProgressChangedArgs("Trying to connect to '" + dc + "'", TYPE_TASK));
        domainControllerName = dc;
        try
        {
          // A quick bind test first, so an unreachable DC costs one failed bind and a warning
          // instead of a failed search.
          if (!TestDCConnection("LDAP://" + dc + "/" + dn,
            connection.UseCurrentUser ? null : connection.Username,
            connection.UseCurrentUser ? null : connection.Password))
          {
            OnProgressChanged(new ProgressChangedArgs("Unable to connect to '" + dc + "'", TYPE_WARN));
            NonReplicatedError = true;
            continue;
          }

          using (DirectoryEntry searchRoot = new DirectoryEntry("LDAP://" + dc + "/" + dn,
            connection.UseCurrentUser ? null : connection.Username,
            connection.UseCurrentUser ? null : connection.Password,
            AuthenticationTypes.Secure))
          {
            // The repeat search runs on this DC with the main filter. The searcher's other
            // settings carry over from the main search.
            directorySearcher.SearchRoot = searchRoot;
            directorySearcher.Filter = baseFilter;

            SearchResultCollection cur = directorySearcher.FindAll();
            using (cur)
            {
              foreach (SearchResult sr in cur)
              {
                string distinguishedName = GetDN(sr.Path);
                if (recordDict.ContainsKey(distinguishedName))
                {
                  OnProgressChanged(new ProgressChangedArgs("Data processing for '" + distinguishedName + "'", TYPE_TASK));
                  foreach (ReportField field in NonReplicatedFieldList)
                  {
                    if (!CancelReport)
                    {
                      object fieldData = GetFieldValue(field,
                        sr, searchRoot, recordDict[distinguishedName]);
                      // Overwrites the value from earlier DCs. Helpers such as GetLastLogon return
                      // the best value across DCs, so the last write holds the combined result.
                      recordDict[distinguishedName].FieldItems[field._ID] = fieldData;
                    }
                    else
                      return;
                  }
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          // A failure on one DC is logged and flagged, and the loop goes on with the next DC.
          ExceptionHelperLog.Log(ex, "Unexpected exception on non-replicated attribute processing for DC = " + dc);
          OnProgressChanged(new ProgressChangedArgs("Unexpected error while searching non-replicated attributes in " + dc, TYPE_ERROR));
          NonReplicatedError = true;
        }
      }
    }

    /// <summary>
    /// FastBind skips reading the object's class on bind. Touching NativeObject forces the actual
    /// connection, so any failure appears here as an exception and turns into false.
    /// </summary>
    private bool TestDCConnection(string adsPath, string username, string password)
    {
      using (DirectoryEntry testEntry = new DirectoryEntry(adsPath, username, password,
        AuthenticationTypes.Secure | AuthenticationTypes.FastBind))
      {
        try
        {
          object obj = testEntry.NativeObject;
          return true;
        }
        catch (COMException ex)
        {
          ExceptionHelperLog.Log(ex, "Unable to connect to " + adsPath);
          return false;
        }
        catch (Exception ex)
        {
          ExceptionHelperLog.Log(ex, "Unable to connect to " + adsPath);
          return false;
        }
      }
    }

    /// <summary>
    /// Only local groups are tested, because the LDAP query already enforced the others. A local
    /// group passes when any of its filters passes, and the first failing group ends the check. For
    /// groups {A, B} and {C}, a record where B and C pass is kept, while one where only A passes
    /// fails at {C}.
    /// </summary>
    private bool DoLocalFilters(ReportRecord record)
    {
      bool recordFitFilters = true;
      foreach (FilterGroup group in reportFilterGroups)
      {
        if (recordFitFilters)
        {
          if (group.LocalGroup)
          {
            bool anyLocalTrue = false;
            foreach (ReportFilter curFilter in group.Group)
            {
              if (ReportFilter.DoLocalFilter(record, curFilter))
                anyLocalTrue = true;
            }
            recordFitFilters = anyLocalTrue;
          }
        }
        else
          return recordFitFilters;
      }

      return recordFitFilters;
    }

    /// <summary>
    /// Get attribute values for field list
    /// </summary>
    private void GetFields(SearchResult CurrentResult, ReportRecord record, DirectoryEntry directoryEntry)
    {
      object FieldData = "";
      // Stops early on cancel, leaving the record partly filled. Generate then discards it.
      foreach (ReportField CurrentField in FieldList)
      {
        if (CancelReport)
          break;

        FieldData = GetFieldValue(CurrentField, CurrentResult, directoryEntry, record);
        record.FieldItems.Add(CurrentField._ID, FieldData);
      }

      // Local filters need converted values too. A field already shown in the report is not read
      // again, and any other one is loaded and remembered in tempFieldIds.
      foreach (FilterGroup currentGroup in reportFilterGroups)
      {
        if (CancelReport)
          return;

        if (currentGroup.LocalGroup)
        {
          foreach (ReportFilter curFilter in currentGroup.Group)
          {
            if (!record.FieldItems.ContainsKey(curFilter.FieldID)) // if field is both in field list and local filter list
            {
              if (CancelReport)
                break;

              FieldData = GetFieldValue(curFilter.Field, CurrentResult, directoryEntry, record);
              record.FieldItems.Add(curFilter.FieldID, FieldData);
              tempFieldIds.Add(curFilter.FieldID);
            }
          }
        }
      }
    }

    #region formatting
    /// <summary>
    /// Converts one attribute of a search result into the report value chosen by field.DataType.
    /// Any exception is logged with the field and its first raw value, and "" is returned, so one
    /// bad attribute never drops the record.
    /// </summary>
    private object GetFieldValue(ReportField field,
      SearchResult value, DirectoryEntry directoryEntry, ReportRecord record)
    {
      try
      {
        // The empty-value shortcut applies only when the field has a name and that attribute is
        // neither present nor has values. A field whose value comes from ExtraNames counts as
        // empty only when none of those attributes has a value either.
        if (!string.IsNullOrEmpty(field.Name) &&
          !value.Properties.Contains(field.Name) && value.Properties[field.Name].Count == 0)
        {
          bool isEmpty = true;

          if (field.ExtraNames != null)
          {
            foreach (string str in field.ExtraNames)
            {
              if (value.Properties.Contains(str) && value.Properties[str].Count > 0)
              {
                isEmpty = false;
                break;
              }
            }
          }

          // A missing attribute means the feature's default. OWA through MAPI, never-expires, OMA
          // and address-policy fields count as enabled, the has-photo, GPO-link, lockout,
          // membership and change-required flags count as false, and everything else shows as an
          // empty string.
          if (isEmpty)
          {
            // This relies on the OWA to MAPI enabled data types forming one contiguous numeric range
            // in the enum. Reordering those values changes which fields default to true.
            if ((field.DataType >= (int)ReportField.DataTypes.OwaEnabledBool
              && field.DataType <= (int)ReportField.DataTypes.MapiEnabledBool)
              || field.DataType == (int)ReportField.DataTypes.AccountNeverExpiresBool
              || field.DataType == (int)ReportField.DataTypes.OmaEnabledBool
              || field.DataType == (int)ReportField.DataTypes.EmailAddressPolicyEnabledBool)
              return true;
            else if (field.DataType == (int)ReportField.DataTypes.HasPhotoBool
              || field.DataType == (int)ReportField.DataTypes.HasLinkedGPOBool
              || field.DataType == (int)ReportField.DataTypes.LockoutTime
              || field.DataType == (int)ReportField.DataTypes.HasGroupMembershipsBool
              || field.DataType == (int)ReportField.DataTypes.PasswordChangeRequiredBool)
              return false;
            else if (field.DataType == (int)ReportField.DataTypes.CtxNPSNetworkPolicyAccessBool)
              return "Control access through NPS Network Policy";
            else // string
              return "";
          }
        }

        switch (field.DataType)
        {
          //  No Conversion
          case (int)ReportField.DataTypes.Default:
            {
              // All values joined with ";" plus a newline. Everything from the first "\nDEL" on is
              // cut, the suffix that tombstoned objects carry in their names.
              string tbr = "";
              foreach (object obj in value.Properties[field.Name])
                tbr += (tbr.Length > 0 ? ";" + Environment.NewLine : "") + Convert
                  .ToString(obj);

              if (!string.IsNullOrEmpty(tbr) && tbr.Contains("\nDEL"))
                tbr = tbr.Remove(tbr.IndexOf("\nDEL"));

              return tbr;
            }
          //  Convert to Int32
          case (int)ReportField.DataTypes.IntToInt32:
            return Convert.ToInt32(value.Properties[field.Name][0]);
          //  Convert to Bool
          case (int)ReportField.DataTypes.BooleanToBool:
            return Convert.ToBoolean(value.Properties[field.Name][0]);
          //  Convert to local time
          case (int)ReportField.DataTypes.IntToLocalTime:
            // The generalized-time string loses its ".0Z" suffix so that DateTime.Parse accepts
            // it. The parsed time is marked as UTC and converted to local time.
            DateTime timeIntToLocalTime = DateTime.SpecifyKind(
              DateTime.Parse(Convert.ToString(value.Properties[field.Name][0]).Replace(".0Z", string.Empty)),
              DateTimeKind.Utc);

            return timeIntToLocalTime.ToLocalTime();
          //  Convert to local time, filter “0”, “9223372036854775807” and return blank string
          case (int)ReportField.DataTypes.IntToLocalTime0_9223372036854775807:
            // A FILETIME value. 0 and Int64.MaxValue both mean "not set" and show as "", as do
            // negative values.
            long lngInt = (long)value.Properties[field.Name][0];

            if (lngInt > 0 && !lngInt.Equals(Int64.MaxValue))
            {
              DateTime timer = DateTime.FromFileTimeUtc(lngInt);
              return timer.ToLocalTime();
            }
            return "";
          //  IntToSAM
          case (int)ReportField.DataTypes.IntToSAM:
            return ReportField.GetSamAccType(Convert.ToInt32(value.Properties[field.Name][0]));
          //  IntToSID
          case (int)ReportField.DataTypes.IntToSID:
            // A value that is not a valid binary SID is logged and shown as empty instead of
            // failing the field.
            byte[] SIDsource = (byte[])value.Properties[field.Name][0];
            try
            {
              return (new SecurityIdentifier(SIDsource, 0)).ToString();
            }
            catch (Exception ex)
            {
              ExceptionHelperLog.Log(ex, "Failed to convert SID from binary value to string.");
              return string.Empty;
            }
          //  IntToPrimaryGroupDN
          case (int)ReportField.DataTypes.IntToPrimaryGroupDN:
            // The primary group is resolved from its ID and the object's own SID through
            // PrimaryGroupCache, then formatted like any other DN.
            if (value.Properties.Contains(field.Name))
              return ADHelper.ProcessDN(
                ADHelper.GetPrimaryGroup(
                Convert.ToInt32(value.Properties[field.Name][0]),
                (byte[])value.Properties["objectsid"][0],
                directoryEntry,
                PrimaryGroupCache),
                DNFormat);

            return string.Empty;
          //  IntToInt
          case (int)ReportField.DataTypes.IntToInt:
            return Convert.ToString(value.Properties[field.Name][0]);
          //  Collection To String
          case (int)ReportField.DataTypes.CollectionToString:
            {
              // Values are joined without any separator, unlike the Default case.
              string tempSting = "";
              foreach (object obj in value.Properties[field.Name])
                tempSting = tempSting + Convert.ToString(obj);

              return tempSting;
            }
          case (int)ReportField.DataTypes.ObjectClassList:
            {
              List<string> List = new List<string>();
              foreach (object obj in value.Properties[field.Name])
                List.Add(Convert.ToString(obj));

              // Class names separated by ", " in the order the server returned them.
              return String.Join(", ", List);
            }
          //  SysFlag
          case (int)ReportField.DataTypes.SysFlag:
            return ReportField.GetSysFlag(Convert.ToInt64(value.Properties[field.Name][0]));
          //  Encryption
          case (int)ReportField.DataTypes.Encryption:
            ReportField.EncryptionTypes enc = (ReportField.EncryptionTypes)Convert.ToInt32(value.Properties[field.Name][0]);
            return enc.ToString();
          //  GroupScope
          case (int)ReportField.DataTypes.GroupScope:
            return ReportField.GetGroupScope(Convert.ToInt32(value.Properties[field.Name][0]));
          //  GroupType
          case (int)ReportField.DataTypes.GroupType:
            return ReportField.GetGroupType(Convert.ToInt32(value.Properties[field.Name][0]));
          //  IntToInt16Low
          case (int)ReportField.DataTypes.IntToInt16Low:
            // Reads the two low-order bytes of the 32-bit value on little-endian machines. 327683
            // (5 × 65536 + 3) gives 3 here and 5 in the IntToInt16High case below, which reads
            // from byte offset 2.
            return BitConverter.ToInt16(BitConverter.GetBytes(Convert.ToInt32(value.Properties[field.Name][0])), 0);
          //  IntToInt16High
          case (int)ReportField.DataTypes.IntToInt16High:
            return BitConverter.ToInt16(BitConverter.GetBytes(Convert.ToInt32(value.Properties[field.Name][0])), 2);
          //  GPOState
          case (int)ReportField.DataTypes.GPOState:
            return ReportField.GetGPOState(Convert.ToInt32(value.Properties[field.Name][0]));
          // Every ...Bool case from here through TrustedToAuthForDelegationBool tests one bit of
          // the integer attribute. A deleted object shows "", and a missing attribute counts as
          // false. LogonScriptBool tests the 1 bit.
          case (int)ReportField.DataTypes.LogonScriptBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 1) == 1;
            else
              return false;
          // Tests the 2 bit.
          case (int)ReportField.DataTypes.DisabledAccountBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 2) == 2;
            else
              return false;
          case (int)ReportField.DataTypes.HomeDirRequiredBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 8) == 8;
            else
              return false;
          // Zero means not locked. The account counts as locked while lockout time plus the domain
          // lockoutDuration is still in the future: locked at 10:00 with a 30-minute duration it
          // is true at 10:20 and false at 10:40. Without a readable duration a non-zero time
          // counts as locked.
          case (int)ReportField.DataTypes.LockoutTime:
            if (IsDeleted(value))
              return string.Empty;

            long lockOutTime = Convert.ToInt64(value.Properties[field.Name][0]);

            if (lockOutTime == 0)
              return false;

            if (lockoutDuration == TimeSpan.MinValue)
              lockoutDuration = GetLockoutDuration();

            if (lockoutDuration == TimeSpan.MinValue)
              return true;

            DateTime timer3 = DateTime.FromFileTimeUtc(lockOutTime);
            DateTime timer4 = timer3.ToLocalTime();
            timer4.Add(lockoutDuration);

            return (timer4.Add(lockoutDuration) > DateTime.Now);
          // Tests the 32 bit.
          case (int)ReportField.DataTypes.NoPasswordRequiredBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 32) == 32;
            else
              return false;
          case (int)ReportField.DataTypes.PasswordCantChangeBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 64) == 64;
            else
              return false;
          case (int)ReportField.DataTypes.ReversibleEncryptionBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 128) == 128;
            else
              return false;
          case (int)ReportField.DataTypes.TempDuplicateAccountBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 256) == 256;
            else
              return false;
          case (int)ReportField.DataTypes.InterdomainTrustAccountBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 2048) == 2048;
            else
              return false;
          case (int)ReportField.DataTypes.WorkstationAccountBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 4096) == 4096;
            else
              return false;
          case (int)ReportField.DataTypes.ServerAccountBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 8192) == 8192;
            else
              return false;
          // Tests the 65536 bit, the same flag PasswordExpiryDateTime and
          // PasswordChangeRequiredBool use to skip expiry.
          case (int)ReportField.DataTypes.DontExpirePasswordAccountBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 65536) == 65536;
            else
              return false;
          case (int)ReportField.DataTypes.SmartcardLogonRequiredBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 262144) == 262144;
            else
              return false;
          case (int)ReportField.DataTypes.DelegationTrustedBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 524288) == 524288;
            else
              return false;
          case (int)ReportField.DataTypes.NotDelegatedBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 1048576) == 1048576;
            else
              return false;
          case (int)ReportField.DataTypes.KerberosDESOnlyBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 2097152) == 2097152;
            else
              return false;
          case (int)ReportField.DataTypes.PreAuthNotRequiredBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 4194304) == 4194304;
            else
              return false;
          case (int)ReportField.DataTypes.ExpiredPasswordBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 8388608) == 8388608;
            else
              return false;
          case (int)ReportField.DataTypes.TrustedToAuthForDelegationBool:
            if (IsDeleted(value))
              return string.Empty;

            if (value.Properties.Contains(field.Name))
              return (Convert.ToInt32(value.Properties[field.Name][0]) & 16777216) == 16777216;
            else
              return false;
          // LastDC, LastLogon and the bad-password fields combine values across domain controllers
          // through ExtraFieldItems on the record.
          case (int)ReportField.DataTypes.LastDC:
            return GetLastDC(value, record, field._ID);
          case (int)ReportField.DataTypes.LastLogon:
            return GetLastLogon(value, record);
          case (int)ReportField.DataTypes.BadPasswordTime:
            return GetBadPwdTime(value, record);
          case (int)ReportField.DataTypes.BadPasswordCount:
            return GetBadPWDCount(value, record);
          // Deleted groups show false. Otherwise each member is bound and its class checked.
          case (int)ReportField.DataTypes.HasExternalMembersBool:
            if (IsDeleted(value))
              return false;

            return HaveExternalMembers(value);
          // Direct memberships, including the primary group, as formatted DNs joined with ";" plus
          // a newline.
          case (int)ReportField.DataTypes.MemberOfGroupDN:
            if (IsDeleted(value))
              return "";

            List<string> memberOfList = GetDirectMemberOf(value, field, directoryEntry, record);

            StringBuilder tempString = new StringBuilder();

            for (int index = 0; index < memberOfList.Count; index++)
              tempString.Append((tempString.Length > 0 ? ";" + System.Environment.NewLine : "") + ADHelper.ProcessDN(memberOfList[index], DNFormat));

            return tempString.ToString();
          // Computed once per record and cached in InheritedMemberOf. The walk starts at each
          // direct group with level 0, so only the groups above them are listed, and the direct
          // groups are not.
          case (int)ReportField.DataTypes.InheritedMembershipsDN:
            if (IsDeleted(value))
              return string.Empty;

            if (record.InheritedMemberOf == null)
            {
              record.InheritedMemberOf = new List<string>();
              List<string> InheritedMemberOf = new List<string>();
              List<string> currentGroups = GetDirectMemberOf(value, field, directoryEntry, record);
              for (int index = 0; index < currentGroups.Count; index++)
                GetInheritedMemberships(InheritedMemberOf, currentGroups[index], 0);

              InheritedMemberOf.Sort();

              record.InheritedMemberOf.AddRange(InheritedMemberOf);
            }

            StringBuilder tempStringInheritedMembership = new StringBuilder();
            for (int index = 0; index < record.InheritedMemberOf.Count; index++)
              tempStringInheritedMembership.Append((tempStringInheritedMembership.Length > 0 ? ";" + System.Environment.NewLine : "") + ADHelper.ProcessDN(record.InheritedMemberOf[index], DNFormat));

            return tempStringInheritedMembership.ToString();

          // Direct plus inherited groups, sorted, with duplicates removed by Distinct. A group
          // reached both directly and through nesting is shown once.
          case (int)ReportField.DataTypes.MemberOfAllGroupDN:
            if (IsDeleted(value))
              return "";

            List<string> memberOfList2 = GetDirectMemberOf(value, field, directoryEntry, record);

            List<string> memberOfListAll = new List<string>();


            if (record.InheritedMemberOf == null)
            {
              record.InheritedMemberOf = new List<string>();
              foreach (string group in memberOfList2)
                GetInheritedMemberships(memberOfListAll, group, 0);

              record.InheritedMemberOf.AddRange(memberOfListAll);
            }
            else
              memberOfListAll.AddRange(record.InheritedMemberOf);

            memberOfListAll.AddRange(memberOfList2);



            memberOfListAll.Sort();

            StringBuilder tempStringAll = new StringBuilder();

            foreach (string group in memberOfListAll.Distinct())
              tempStringAll.Append((tempStringAll.Length > 0 ? ";" + System.Environment.NewLine : "") + ADHelper.ProcessDN(group, DNFormat));

            return tempStringAll.ToString();

          // The universal, domain-local, global, security and distribution cases all go through
          // GetGroupsByType. Each appends its matches to its own list on the record.
          case (int)ReportField.DataTypes.MemberOfUniversalGroupDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetGroupsByType(value, (int)ReportField.GroupStatus.Universal, field, directoryEntry, record.MemberOfUniversal, record);

          case (int)ReportField.DataTypes.MemberOfDomainLocalGroupDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetGroupsByType(value, (int)ReportField.GroupStatus.DomainLocal, field, directoryEntry, record.MemberOfLocal, record);

          case (int)ReportField.DataTypes.MemberOfGlobalGroupDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetGroupsByType(value, (int)ReportField.GroupStatus.Global, field, directoryEntry, record.MemberOfGlobal, record);

          case (int)ReportField.DataTypes.MemberOfSecurityGroupDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetGroupsByType(value, (int)ReportField.GroupStatus.Security, field, directoryEntry, record.MemberOfSecurity, record);

          case (int)ReportField.DataTypes.MemberOfDistributionGroupDN:
            if (IsDeleted(value))
              return string.Empty;

            // Distribution groups are found as direct groups whose groupType lacks the Security
            // bit, so the opposite flag is set with the Security status.
            return GetGroupsByType(value, (int)ReportField.GroupStatus.Security, field, directoryEntry, record.MemberOfDistribution, record, true);

          // The member cases cache the direct and inherited member lists on the record, so a
          // report showing several of them binds each member once.
          case (int)ReportField.DataTypes.GroupMembersDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetGroupMembers(value, record);

          case (int)ReportField.DataTypes.InheritedMembersDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetInheritedMembers(value, record);

          case (int)ReportField.DataTypes.AllMembersDN:
            if (IsDeleted(value))
              return string.Empty;

            return GetGroupMembersAll(value, record);

          case (int)ReportField.DataTypes.CountDN:
            return GetGroupMembersCount(value, record);

          case (int)ReportField.DataTypes.CountAllDN:
            return GetGroupMembersCountAll(value, record);

          // The record copy is set as a side effect of GetManagerDesc or GetManagerAccType
          // computing either value for the first time.
          case (int)ReportField.DataTypes.ManagerDesc:
            if (record.ManagerDesc == null)
              return GetManagerDesc(value, record);

            return record.ManagerDesc;

          case (int)ReportField.DataTypes.ManagerAccType:
            if (record.ManagerAccType == null)
              return GetManagerAccType(value, record);

            return record.ManagerAccType;

          case (int)ReportField.DataTypes.ManagerDN:
            return ADHelper.ProcessDN(GetManager(value), DNFormat);

          case (int)ReportField.DataTypes.ManagedAccDN:
            return GetManagedAcc(value, record);

          case (int)ReportField.DataTypes.ManagedAccCount:
            return GetManagedAccCount(value, record);

          // A samaccounttype equal to the value this code treats as a user gives "User". Otherwise
          // objectClass decides between Contact and Group, and anything else is "Unknown".
          case (int)ReportField.DataTypes.AccountType:
            if (value.Properties.Contains("samaccounttype") && (int)value.Properties["samaccounttype"][0] == 805306368)
              return "User";

            if (value.Properties.Contains("objectClass"))
            {
              if (value.Properties["objectClass"].Contains("contact"))
                return "Contact";
              else if (value.Properties["objectClass"].Contains("group"))
                return "Group";
            }

            return "Unknown";

          // The OWA, IMAP4, POP3 and MAPI cases concatenate all attribute values. The protocol
          // counts as enabled unless the text contains its "NAME§0" marker. A missing attribute
          // was already answered as enabled above.
          case (int)ReportField.DataTypes.OwaEnabledBool:
            {
              string tempData = "";
              foreach (object obj in value.Properties[field.Name])
                tempData += Convert.ToString(obj);

              return !tempData.Contains("OWA§0");
            }
          case (int)ReportField.DataTypes.Imap4EnabledBool:
            {
              string tempData = "";
              foreach (object obj in value.Properties[field.Name])
                tempData += Convert.ToString(obj);

              return !tempData.Contains("IMAP4§0");
            }
          case (int)ReportField.DataTypes.Pop3EnabledBool:
            {
              string tempData = "";
              foreach (object obj in value.Properties[field.Name])
                tempData += Convert.ToString(obj);

              return !tempData.Contains("POP3§0");
            }
          case (int)ReportField.DataTypes.MapiEnabledBool:
            {
              string tempData = "";
              foreach (object obj in value.Properties[field.Name])
                tempData += Convert.ToString(obj);

              return !tempData.Contains("MAPI§0");
            }
          // Setting the 2 bit means OMA is off. A missing attribute counts as on.
          case (int)ReportField.DataTypes.OmaEnabledBool:
            if (value.Properties.Contains(field.Name))
            {
              int tempData = Convert.ToInt32(value.Properties[field.Name][0]);
              int propertyValue = 2;

              return !((tempData & propertyValue) == propertyValue);
            }
            else
              return true;
          // One specific GUID value means the policy is off. Any other value, or no value, counts
          // as on.
          case (int)ReportField.DataTypes.EmailAddressPolicyEnabledBool:
            if (value.Properties.Contains(field.Name))
              return !Convert.ToString(value.Properties[field.Name][0]).Equals("{26491CFC-9E50-4857-861B-0CB8DF22B5D7}");
            else
              return true;
          case (int)ReportField.DataTypes.ListDN:
          case (int)ReportField.DataTypes.ExchHomeServerDN:
            return ADHelper.ProcessDN(Convert.ToString(value.Properties[field.Name][0]), DNFormat); ;
          // From a 2008 forest level on, the field's own attribute is used when present, with 0 or
          // Int64.MaxValue shown as empty. Otherwise the date is pwdLastSet plus maxPwdAge: a
          // password set at time T under a 42-day policy expires at T + 42 days. Accounts with the
          // 65536 bit never expire and show "".
          case (int)ReportField.DataTypes.PasswordExpiryDateTime:
            if (version2008 && value.Properties.Contains(field.Name))
            {
              long lngValueCreate = (long)value.Properties[field.Name][0];

              if (lngValueCreate > 0 && !lngValueCreate.Equals(Int64.MaxValue))
              {
                DateTime timerCreate = DateTime.FromFileTimeUtc(lngValueCreate);
                return timerCreate.ToLocalTime();
              }
              else
                return string.Empty;
            }

            {
              if (value.Properties.Contains("userAccountControl"))
              {
                int UAC = Convert.ToInt32(value.Properties["userAccountControl"][0]);
                if ((UAC & 65536) == 65536)
                  return "";
              }

              if (value.Properties.Contains("pwdLastSet"))
              {
                long lngValue = (long)value.Properties["pwdLastSet"][0];

                if (lngValue > 0 && !lngValue.Equals(Int64.MaxValue))
                {
                  DateTime timerPwdLast = DateTime.FromFileTimeUtc(lngValue);
                  DateTime pwdLastLocal = timerPwdLast.ToLocalTime();

                  if (maxPwdAge == TimeSpan.MinValue)
                    maxPwdAge = GetMaxPasswordAge();
                  if (maxPwdAge == TimeSpan.MinValue)
                    return "";

                  return pwdLastLocal.Add(maxPwdAge);
                }
              }
            }

            return "";
          // One hour is taken off the expiry before comparing with now, and one hour is added back
          // to the hours part. Expiry in 2 days 5 h 30 min becomes 2 d 4 h 30 min, giving "In 2
          // days 5 hours". Expiry in 3 h 30 min gives "In 3 hours". Days below 0 gives "Expired".
          case (int)ReportField.DataTypes.AccountExpiresInText:
            {
              long lngValue = (long)value.Properties[field.Name][0];

              if (lngValue > 0 && !lngValue.Equals(Int64.MaxValue))
              {
                DateTime fileDate = DateTime.FromFileTimeUtc(lngValue);

                DateTime fileDateLocal = fileDate.ToLocalTime();

                fileDateLocal = fileDateLocal.Subtract(TimeSpan.FromHours(1));

                TimeSpan timeSpan = (fileDateLocal - DateTime.Now);

                int days = timeSpan.Days;
                if (days > -1)
                {
                  int hours = timeSpan.Hours + 1;

                  if (days > 0)
                    return String.Format("In {0} days {1} hours", days, hours);
                  else
                    return String.Format("In {0} hours", hours);
                }
                else
                  return "Expired";
              }

              return "";
            }
          // Shows the day before the stored instant. A stored local midnight at the start of day N
          // + 1 is displayed as midnight at the start of day N.
          case (int)ReportField.DataTypes.AccountExpiresDateTime:
            {
              long lngValue = (long)value.Properties[field.Name][0];

              if (lngValue > 0 && !lngValue.Equals(Int64.MaxValue))
              {
                DateTime timer = DateTime.FromFileTimeUtc(lngValue);
                timer = timer.ToLocalTime();
                return timer.Subtract(TimeSpan.FromDays(1));
              }

              return "";
            }
          // Reached only when the attribute exists, because a missing photo already returned false
          // above.
          case (int)ReportField.DataTypes.HasPhotoBool:
            return value.Properties[field.Name] != null;
          case (int)ReportField.DataTypes.HasLinkedGPOBool:
            return Convert.ToString(value.Properties[field.Name][0]).IndexOf("[") > -1;
          case (int)ReportField.DataTypes.gPLink:
            StringBuilder gpoNameList = new StringBuilder();
            string GPONames = "";

            foreach (string curDN in Convert.ToString(value.Properties[field.Name][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries))
            {
              if (GPONameCache.ContainsKey(curDN))
              {
                GPONames = GPONameCache[curDN];
              }
              else
              {
                string justDn = curDN.Remove(curDN.Length - 2).Substring(8);
                GPONames = justDn;
                using (DirectoryEntry gpoEntry = new DirectoryEntry("LDAP://" + domainControllerName + "/" + justDn.Replace("/", "\\/"), 
                  connection.UseCurrentUser ? null : connection.Username, 
                  connection.UseCurrentUser ? null : connection.Password, 
                  AuthenticationTypes.Secure))
                {
                  if (gpoEntry.Properties.Contains("displayName"))
                  {
                    GPONames = Convert.ToString(gpoEntry.Properties["displayName"].Value);
                    GPONameCache.Add(curDN, GPONames);
                  }
                }
              }
              gpoNameList.Append((gpoNameList.Length > 0 ? ";" + System.Environment.NewLine : "") + GPONames);
            }

            return gpoNameList.ToString();
          // The GPO's own DN is lowercased to match the lowercased DNs in the link caches. -1
          // lists sites, OUs and domains, 1 sites only, 2 OUs only and 3 domains only.
          case (int)ReportField.DataTypes.GPOLinkedObjectsDN:
            return GetGPOLinkedObjects(((string)value.Properties[field.Name][0]).ToLower(), -1);
          case (int)ReportField.DataTypes.GPOLinkedSitesDN:
            return GetGPOLinkedObjects(((string)value.Properties[field.Name][0]).ToLower(), 1);
          case (int)ReportField.DataTypes.GPOLinkedOUsDN:
            return GetGPOLinkedObjects(((string)value.Properties[field.Name][0]).ToLower(), 2);
          case (int)ReportField.DataTypes.GPOLinkedDomainsDN:
            return GetGPOLinkedObjects(((string)value.Properties[field.Name][0]).ToLower(), 3);
          // The four child counts are computed together on first use and reused from the record by
          // the other three cases.
          case (int)ReportField.DataTypes.ChildCount:
            GetChildObjectCounts(value, record);
            return record.ChildCount;
          case (int)ReportField.DataTypes.ChildGroupCount:
            GetChildObjectCounts(value, record);
            return record.ChildGroupCount;
          case (int)ReportField.DataTypes.ChildPcCount:
            GetChildObjectCounts(value, record);
            return record.ChildPcCount;
          case (int)ReportField.DataTypes.ChildUserCount:
            GetChildObjectCounts(value, record);
            return record.ChildUserCount;
          // *** BOOLEAN TYPES
          case (int)ReportField.DataTypes.CtxNPSNetworkPolicyAccessBool:
            if (Convert.ToBoolean(value.Properties[field.Name][0]))
              return "Allow access";
            else
              return "Deny access";
          // pwdLastSet of 0 means the user must change the password at next logon. Accounts with
          // the 65536 bit are never reported as needing a change.
          case (int)ReportField.DataTypes.PasswordChangeRequiredBool:
            bool computer = false;
            if (value.Properties.Contains("userAccountControl"))
              computer = (Convert.ToInt32(value.Properties["userAccountControl"][0]) & 65536) == 65536;

            if (computer)
              return false;
            else if (value.Properties.Contains(field.Name))
            {
              long lngValue = Convert.ToInt64(value.Properties[field.Name][0]);
              return lngValue == 0;
            }
            else
              return false;
          // Primary group IDs 516 and 521 are the ones this report treats as domain controllers.
          case (int)ReportField.DataTypes.IsDomainControllerBool:
            int trust = Convert.ToInt32(value.Properties[field.Name][0]);
            return trust == 516 || trust == 521;
          case (int)ReportField.DataTypes.IsDomainUserBool:
            return Convert.ToInt32(value.Properties[field.Name][0]) == 513;
          case (int)ReportField.DataTypes.IsDomainGuestBool:
            return Convert.ToInt32(value.Properties[field.Name][0]) == 514;
          case (int)ReportField.DataTypes.MemberOfGroupCount:
            return IsDeleted(value) ? 0 : GetDirectMemberOf(value, field, directoryEntry, record).Count;
          case (int)ReportField.DataTypes.HasGroupMembershipsBool:
            return value.Properties[field.Name].Count > 0;
          // Deleted objects show false. Otherwise the object's security descriptor is read, see
          // GetProtectedFromDeletion.
          case (int)ReportField.DataTypes.ProtectedFromDeletionBool:
            if (IsDeleted(value))
              return false;
            else
              return GetProtectedFromDeletion(value);
          // Both 0 and Int64.MaxValue are the "never expires" values of accountExpires.
          case (int)ReportField.DataTypes.AccountNeverExpiresBool:

            long lngVal = Convert.ToInt64(value.Properties[field.Name][0]);

            return (lngVal == 0 || lngVal == Int64.MaxValue);
          // Resolves dNSHostName through DNS and returns the first IPv4 address. A failed lookup
          // or an empty host name gives "".
          case (int)ReportField.DataTypes.DNSA:

            if (value.Properties.Contains("dnshostname"))
            {
              string hostName = Convert.ToString(value.Properties["dnshostname"][0]);
              if (string.IsNullOrEmpty(hostName))
                return string.Empty;

              try
              {
                System.Net.IPAddress[] ipAddr = Dns.GetHostEntry(hostName).AddressList;
                foreach (var ip in ipAddr)
                {
                  if (ip.AddressFamily == AddressFamily.InterNetwork && !ip.IsIPv6LinkLocal && !ip.IsIPv6SiteLocal)
                    return ip.ToString();
                }
                return string.Empty;
              }
              catch (SocketException)
              {
                return string.Empty;
              }
            }
            return string.Empty;
          // Same lookup as the DNSA case, but returns the first IPv6 address.
          case (int)ReportField.DataTypes.DNSAAAA:
            if (value.Properties.Contains("dnshostname"))
            {
              string hostName = Convert.ToString(value.Properties["dnshostname"][0]);
              if (string.IsNullOrEmpty(hostName))
                return string.Empty;
              try
              {
                System.Net.IPAddress[] ipAddr = Dns.GetHostEntry(hostName).AddressList;
                foreach (var ip in ipAddr)
                {
                  if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                    return ip.ToString();
                }
                return string.Empty;
              }
              catch (SocketException)
              {
                return string.Empty;
              }
            }
            return string.Empty;
          // The full DN is also kept in ExtraFieldItems under a key per parent kind, next to the
          // shortened parent value.
          case (int)ReportField.DataTypes.ParentOU:
            if (value.Properties.Contains("distinguishedname"))
            {
              string parentOU = ADHelper.GetParentOU(Convert.ToString(value.Properties["distinguishedname"][0]));
              if (!string.IsNullOrEmpty(parentOU))
                record.ExtraFieldItems.Add("distinguishedname_ou", Convert.ToString(value.Properties["distinguishedname"][0]));

              return parentOU;
            }
            return "";
          case (int)ReportField.DataTypes.ParentContainer:
            if (value.Properties.Contains("distinguishedname"))
            {
              string parentContainer = ADHelper.GetParentContainer(Convert.ToString(value.Properties["distinguishedname"][0]));
              if (!string.IsNullOrEmpty(parentContainer))
                record.ExtraFieldItems.Add("distinguishedname_container", Convert.ToString(value.Properties["distinguishedname"][0]));
              return parentContainer;
            }
            return "";
          case (int)ReportField.DataTypes.ParentName:
            if (value.Properties.Contains("distinguishedname"))
            {
              string parentName = ADHelper.GetParentName(Convert.ToString(value.Properties["distinguishedname"][0]));
              if (!string.IsNullOrEmpty(parentName))
                record.ExtraFieldItems.Add("distinguishedname_parent", Convert.ToString(value.Properties["distinguishedname"][0]));
              return parentName;
            }
            return "";
          // True only when neither authOrig nor unauthOrig has a non-empty first value, meaning no
          // sender restriction is set.
          case (int)ReportField.DataTypes.AcceptMessagesFromEveryoneBool:
            bool authorityOK = false;
            bool authorityBAD = false;
            if (value.Properties.Contains("authOrig"))
              authorityOK = !string.IsNullOrEmpty(Convert.ToString(value.Properties["authOrig"][0]));
            if (value.Properties.Contains("unauthOrig"))
              authorityBAD = !string.IsNullOrEmpty(Convert.ToString(value.Properties["unauthOrig"][0]));

            return !authorityBAD && !authorityOK;
          // Both Ctx cases pick one named setting out of userParameters through
          // ADHelper.GetUserParamsValue.
          case (int)ReportField.DataTypes.CtxWFProfilePathDN:
            string profilePath = ADHelper.GetUserParamsValue(Convert.ToString(value.Properties[field.Name][0]), "CtxWFProfilePath");

            return profilePath;
          case (int)ReportField.DataTypes.CtxWFHomeDirDN:
            string homeDir = ADHelper.GetUserParamsValue(Convert.ToString(value.Properties[field.Name][0]), "CtxWFHomeDir");

            return homeDir;

          default:
            return "";
        }
      }
      catch (Exception ex)
      {
        // Logging may itself fail while it reads the raw value. That second failure is logged with
        // the original exception and never escapes.
        try
        {
          ExceptionHelperLog.Log(ex, "Generator - " + string.Format("Unexpected exception with field - name = '{0}', display name = '{1}'  field id '{2}' and its value {3}",
            field.Name, field.DisplayName, field._ID, value.Properties.Contains(field.Name) && value.Properties[field.Name].Count > 0 ? value.Properties[field.Name][0] : "'empty'"));
        }
        catch (Exception excp)
        {
          ExceptionHelperLog.Log(ex, "Generator - Could not process last error. " + excp.Message);
        }
        return "";
      }
    }

    /// <summary>
    /// Reads gPLink from every domain of the forest once and stores the linked GPO DNs, lowercased,
    /// by domain name. The cache is created before the loop, so it exists, possibly partly filled,
    /// even after an error.
    /// </summary>
    private void GetGPOLinkedDomains()
    {
      if (DomainGPOLinkCache != null)
        return;

      if (currentForest == null)
        return;

      DomainGPOLinkCache = new Dictionary<string, List<string>>();
      try
      {
        foreach (Domain domain in currentForest.Domains)
        {
          using (DirectoryEntry domainEntry = domain.GetDirectoryEntry())
          {
            if (domainEntry.Properties["gPLink"] != null)
            {
              string[] linkArr = Convert.ToString(domainEntry.Properties["gPLink"][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);
              List<string> linkList = new List<string>();
              foreach (string link in linkArr)
              {
                linkList.Add(link.Remove(link.Length - 2).Substring(8).ToLower());
              }
              DomainGPOLinkCache.Add(domain.Name, linkList);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Unexpected error while getting all domains with GPO linked.", ex);
      }
    }

    /// <summary>
    /// Loads once every OU under rootEntry that has a gPLink, so OUs of other domains are not
    /// included. Pieces too short to parse are logged and skipped.
    /// </summary>
    private void GetGPOLinkedOU()
    {
      if (OUGPOLinkCache != null)
        return;

      OUGPOLinkCache = new Dictionary<string, List<string>>();

      try
      {
        using (DirectorySearcher searcher = new DirectorySearcher(rootEntry))
        {
          searcher.CacheResults = false;
          searcher.Filter = "(&(objectCategory=organizationalUnit)(gPLink=*))";
          searcher.PropertiesToLoad.Add("distinguishedName");
          searcher.PropertiesToLoad.Add("gPLink");

          using (SearchResultCollection results = searcher.FindAll())
          {
            foreach (SearchResult sr in results)
            {
              string gpLink = Convert.ToString(sr.Properties["gPLink"][0]);
              string[] linkArr = gpLink.Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);

              List<string> linkList = new List<string>();
              foreach (string link in linkArr)
              {
                if (!string.IsNullOrWhiteSpace(link) && link.Length > 2)
                  linkList.Add(link.Remove(link.Length - 2).Substring(8).ToLower());
                else
                  Logger.WriteLog("Unexpected gPLink format: " + gpLink);
              }

              OUGPOLinkCache.Add((string)sr.Properties["distinguishedName"][0], linkList);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Unexpected error while getting all OUs with GPO linked.", ex);
      }
    }

    /// <summary>
    /// Scans the loaded caches for entries linking GPODN. Site and OU DNs are formatted with
    /// ProcessDN, and domain names are shown as they are. Output lists sites first, then OUs, then
    /// domains, joined by ";" and a newline. An objectType outside -1 to 3 returns "".
    /// </summary>
    private string GetGPOLinkedObjects(string GPODN, int objectType = -1)
    {
      List<string> ouList = new List<string>();
      List<string> domainList = new List<string>();
      switch (objectType)
      {
        case -1:
          {
            GetGPOLinkedSites();
            GetGPOLinkedOU();
            GetGPOLinkedDomains();

            foreach (string site in SiteGPOLinkCache.Keys)
            {
              foreach (string link in SiteGPOLinkCache[site])
              {
                if (link.Equals(GPODN))
                  ouList.Add(site);
              }
            }

            foreach (string ou in OUGPOLinkCache.Keys)
            {
              foreach (string link in OUGPOLinkCache[ou])
              {
                if (link.Equals(GPODN))
                  ouList.Add(ou);
              }
            }

            foreach (string domain in DomainGPOLinkCache.Keys)
            {
              foreach (string link in DomainGPOLinkCache[domain])
              {
                if (link.Equals(GPODN))
                  domainList.Add(domain);
              }
            }
          }
          break;
        case 1:
          {
            GetGPOLinkedSites();

            foreach (string site in SiteGPOLinkCache.Keys)
            {
              foreach (string link in SiteGPOLinkCache[site])
              {
                if (link.Equals(GPODN))
                  ouList.Add(site);
              }
            }
          }
          break;
        case 2:
          {
            GetGPOLinkedOU();

            foreach (string ou in OUGPOLinkCache.Keys)
            {
              foreach (string link in OUGPOLinkCache[ou])
              {
                if (link.Equals(GPODN))
                  ouList.Add(ou);
              }
            }
          }
          break;
        case 3:
          {
            GetGPOLinkedDomains();

            foreach (string domain in DomainGPOLinkCache.Keys)
            {
              foreach (string link in DomainGPOLinkCache[domain])
              {
                if (link.Equals(GPODN))
                  domainList.Add(domain);
              }
            }
          }
          break;
      }

      StringBuilder tempString = new StringBuilder();
      foreach (string ou in ouList)
      {
        tempString.Append((tempString.Length > 0 ? ";" + System.Environment.NewLine : "") + ADHelper.ProcessDN(ou, DNFormat));
      }
      foreach (string domain in domainList)
      {
        tempString.Append((tempString.Length > 0 ? ";" + System.Environment.NewLine : "") + domain);
      }
      return tempString.ToString();
    }

    /// <summary>
    /// Loads once every site with a gPLink. The configuration naming context comes from
    /// domainControllerName's rootDSE, and the Sites container path has no server name, so the LDAP
    /// provider chooses the server for that bind.
    /// </summary>
    private void GetGPOLinkedSites()
    {
      if (SiteGPOLinkCache != null)
        return;

      SiteGPOLinkCache = new Dictionary<string, List<string>>();

      string configurationDN = string.Empty;
      try
      {
        using (DirectoryEntry RootDSE = new DirectoryEntry("LDAP://" + domainControllerName + "/rootDSE", 
          connection.UseCurrentUser ? null : connection.Username, 
          connection.UseCurrentUser ? null : connection.Password, 
          AuthenticationTypes.Secure))
        {
          configurationDN = Convert.ToString(RootDSE.Properties["configurationNamingContext"][0]);
          using (DirectoryEntry container = new DirectoryEntry("LDAP://CN=Sites," + configurationDN, 
            connection.UseCurrentUser ? null : connection.Username, 
            connection.UseCurrentUser ? null : connection.Password, 
            AuthenticationTypes.Secure))
          {
            using (DirectorySearcher searcher = new DirectorySearcher(container))
            {
              searcher.CacheResults = false;
              searcher.Filter = "(&(objectCategory=site)(gPLink=*))";
              searcher.PropertiesToLoad.Add("distinguishedName");
              searcher.PropertiesToLoad.Add("gPLink");

              using (SearchResultCollection results = searcher.FindAll())
              {
                foreach (SearchResult sr in results)
                {
                  string[] linkArr = Convert.ToString(sr.Properties["gPLink"][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);

                  List<string> linkList = new List<string>();
                  foreach (string link in linkArr)
                  {
                    linkList.Add(link.Remove(link.Length - 2).Substring(8).ToLower());
                  }

                  SiteGPOLinkCache.Add((string)sr.Properties["distinguishedName"][0], linkList);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Unexpected error while getting all sites with GPO linked." +
          "\nconfigurationNamingContext = " + configurationDN, ex);
      }
    }

    /// <summary>
    /// True when an explicit or inherited Deny rule has exactly Delete|DeleteTree or
    /// Delete|DeleteChild|DeleteTree as its rights. The comparison is for equality, so a Deny rule
    /// with any other set of rights does not count.
    /// </summary>
    private bool GetProtectedFromDeletion(SearchResult value)
    {
      bool protectFromDeletion = false;

      using (DirectoryEntry mainNode = value.GetDirectoryEntry())
      {
        ActiveDirectorySecurity adSecurity = mainNode.ObjectSecurity;

        if (adSecurity != null)
        {
          AuthorizationRuleCollection authRules = adSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));

          foreach (ActiveDirectoryAccessRule adRule in authRules)
          {
            if (adRule.AccessControlType == AccessControlType.Deny)
            {
              if (adRule.ActiveDirectoryRights == (ActiveDirectoryRights.Delete | ActiveDirectoryRights.DeleteTree))
              {
                protectFromDeletion = true;
                break;
              }
              else if (adRule.ActiveDirectoryRights == (ActiveDirectoryRights.Delete | ActiveDirectoryRights.DeleteChild | ActiveDirectoryRights.DeleteTree))
              {
                protectFromDeletion = true;
                break;
              }
            }
          }
        }
      }

      return protectFromDeletion;
    }

    /// <summary>
    /// Base-scope read of the domain root. The domain stores maxPwdAge as negative ticks.
    /// </summary>
    private TimeSpan GetMaxPasswordAge()
    {
      using (DirectorySearcher maxPwdSearcher = new DirectorySearcher(rootEntry, "(objectClass=*)", null, SearchScope.Base))
      {
        SearchResult maxPwdResult = maxPwdSearcher.FindOne();
        TimeSpan maxPwd = TimeSpan.MinValue;

        if (maxPwdResult.Properties.Contains("maxPwdAge"))
          maxPwd = TimeSpan.FromTicks((long)maxPwdResult.Properties["maxPwdAge"][0]);
        

        // The domain stores maxPwdAge as negative ticks, and Duration() makes it positive so that
        // Add moves forward. A missing or never-expiring value stays MinValue.
        return maxPwd == TimeSpan.MinValue ? maxPwd : maxPwd.Duration();
      }
    }

    /// <summary>
    /// Same base-scope read for lockoutDuration, also stored as negative ticks, and Duration()
    /// makes it positive so that adding it moves forward in time.
    /// </summary>
    private TimeSpan GetLockoutDuration()
    {
      using (DirectorySearcher lockoutDurationSearcher = new DirectorySearcher(rootEntry, "(objectClass=*)", null, SearchScope.Base))
      {
        SearchResult lockoutDurationResult = lockoutDurationSearcher.FindOne();
        TimeSpan lockoutDuration = TimeSpan.MinValue;

        if (lockoutDurationResult.Properties.Contains("lockoutDuration"))
          lockoutDuration = TimeSpan.FromTicks((long)lockoutDurationResult.Properties["lockoutDuration"][0]);        

        if (lockoutDuration == TimeSpan.MinValue)
          return lockoutDuration;
        else
          return lockoutDuration.Duration();
      }
    }

    /// <summary>
    /// Always false unless deleted objects were requested, because isDeleted is only loaded then.
    /// </summary>
    private bool IsDeleted(SearchResult searchResult)
    {
      if (includeDeletedObjects)
        if (searchResult.Properties.Contains("isdeleted") &&
          searchResult.Properties["isdeleted"].Count > 0 && Convert.ToBoolean(searchResult.Properties["isdeleted"][0]))
          return true;

      return false;
    }

    #endregion

    #region Save Log to file

    /// <summary>
    /// Nothing is saved for an empty result or when logging is off. The note lists the
    /// non-replicated fields by their ToString values.
    /// </summary>
    private void SaveReportLog(List<ReportRecord> records)
    {
      if (!NoReportLog && records.Count > 0)
      {
        if (NonReplicatedError)
          ReportLogNotes = "Non-replicated fields: '" +
            string.Join(", ", NonReplicatedFieldList) +
            "' can be inaccurate because there were problems to get needed attributes from all domain controllers.";

        DBHelper.SaveReportLog(selectedReport._ID, connection._GUID, selectedReport.Name, records, ReportLogNotes, tempFieldIds);
      }
    }



    #endregion

    #region Check are any field or filters GC

    /// <summary>
    /// True as soon as one filter field or one report field has UseGC set. Null lists count as
    /// empty.
    /// </summary>
    private bool RequiresGC(List<ReportFilter> reportFilterList, List<ReportField> FieldsList)
    {
      if (reportFilterList != null)
      {
        foreach (ReportFilter CurrentRecord in reportFilterList)
        {
          if (CurrentRecord.Field.UseGC)
            return true;
        }
      }

      if (FieldsList != null)
      {
        foreach (ReportField CurrentRecord in FieldsList)
        {
          if (CurrentRecord.UseGC)
            return true;
        }
      }
      return false;
    }

    #endregion

    #region Are any non reanalyzed
    /// <summary>
    /// A field is non-replicated when it has neither OneDC nor UseGC. A field that is both filtered
    /// and shown is added twice, so it is recomputed twice per DC.
    /// </summary>
    private bool IncludesNonReplicated(List<ReportFilter> ReportFilterList, List<ReportField> IncludedFieldsList)
    {
      if (ReportFilterList != null)
      {
        foreach (ReportFilter CurrentRecord in ReportFilterList)
        {
          if (!CurrentRecord.Field.OneDC && !CurrentRecord.Field.UseGC)
            NonReplicatedFieldList.Add(CurrentRecord.Field);
        }
      }


      if (IncludedFieldsList != null)
      {
        foreach (ReportField CurrentRecord in IncludedFieldsList)
        {
          if (!CurrentRecord.OneDC && !CurrentRecord.UseGC)
            NonReplicatedFieldList.Add(CurrentRecord);
        }
      }
      return NonReplicatedFieldList.Count > 0;
    }
    #endregion

    /// <summary>
    /// Kept apart so that Generate compiles where DirectorySearcher has no Tombstone (Mono).
    /// </summary>
    private static void SetTombstone(DirectorySearcher searcher)
    {
      searcher.Tombstone = true;
    }

    #region String -> List check
    /// <summary>
    /// Compares ignoring case with the current culture's rules. An empty list gives false.
    /// </summary>
    public static bool ListContainsString(List<string> List, string Str)
    {
      foreach (string CurrentRecord in List)
      {
        if (string.Compare(CurrentRecord, Str, true) == 0)
          return true;
      }
      return false;
    }

    #endregion

    #region Check search filters or field includes DN

    /// <summary>
    /// Compares field names lowercased against "isdeleted", so any casing of the attribute name
    /// matches.
    /// </summary>
    private bool IncludeDeletedObjects(List<ReportFilter> reportFilterList, List<ReportField> fieldList)
    {
      if (reportFilterList != null)
      {
        foreach (ReportFilter curRecord in reportFilterList)
        {
          if (curRecord.Field.Name.ToLower().Equals("isdeleted"))
            return true;
        }
      }

      if (fieldList != null)
      {
        foreach (ReportField curRecord in fieldList)
        {
          if (curRecord.Name.ToLower().Equals("isdeleted"))
            return true;
        }
      }

      return false;
    }

    #endregion

    #region Get Inherited Memberships


    /// <summary>
    /// Gets all inherited memberships for current group
    /// </summary>
    /// <param name="inheritedMemberships"></param>
    /// <param name="currentGroup"></param>
    private void GetInheritedMemberships(List<string> inheritedMemberships, string currentGroup, 
      int level, string parentGroup = "", bool cached = false)
    {
      // Walks upward through memberOf. GroupCache maps a group DN to the parent groups read for
      // it, and null marks a group that was loaded but has no parents recorded. For a user in G1,
      // with G1 in G2 and G2 in G3, the walk from G1 at level 0 adds G2 and G3 but not G1. The
      // next user in G1 replays the same path from the cache without binding.
      if (CancelReport)
        return;

      // This records the parent-to-child link in GroupCache only for edges found from the
      // directory, also for a group already visited for this object, so a later object that
      // reaches the parent alone still gets the link. Edges replayed from the cache
      // (cached == true) are already stored and must not be appended again.
      if (level > 0 && !string.IsNullOrEmpty(parentGroup) && !cached)
      {
        // parentGroup is always a key here, because each group is added to GroupCache before its
        // parents are walked.
        if (GroupCache[parentGroup] == null)
          GroupCache[parentGroup] = new List<string>();

        GroupCache[parentGroup].Add(currentGroup);
      }

      // The visited check stops cycles. In G1 → G2 → G1, G1 is already in the list or the cache
      // when it is reached again, so the walk ends.
      if (!inheritedMemberships.Contains(currentGroup))
      {
        if (level > 0)
          inheritedMemberships.Add(currentGroup);

        if (!GroupCache.ContainsKey(currentGroup))
        {
          // The group is marked before its memberOf is read, so a cycle back to it takes the
          // cached branch instead of binding again.
          GroupCache.Add(currentGroup, null);

          using (DirectoryEntry groupEntry = new DirectoryEntry("LDAP://" + domainControllerName + "/" + currentGroup.Replace("/", "\\/"), 
            connection.UseCurrentUser ? null : connection.Username, 
            connection.UseCurrentUser ? null : connection.Password, 
            AuthenticationTypes.Secure))
          {
            if (groupEntry.Properties.Contains("memberOf"))
            {
              foreach (Object curObj in groupEntry.Properties["memberOf"])
                GetInheritedMemberships(inheritedMemberships, Convert.ToString(curObj), level + 1, currentGroup, false);
            }
          }
        }
        else if (GroupCache[currentGroup] != null)
        {
          // Walks a copy, so adding to cache lists during the recursion cannot break this
          // enumeration.
          foreach (string childGroup in new List<string>(GroupCache[currentGroup]))
            GetInheritedMemberships(inheritedMemberships, childGroup, level + 1, currentGroup, true);
        }
      }
    }
    #endregion

    #region Get Universal List

    /// <summary>
    /// Gets universal groups from GC
    /// </summary>
    /// <param name="DN">Object DN</param>
    /// <param name="memberList">Member list</param>
    private void GetUniversalGroupsGC(string DN, List<string> memberList)
    {
      try
      {
        using (DirectoryEntry memberEntry = new DirectoryEntry("LDAP://" + gcIp + "/" + DN.Replace("/", "\\/"), 
          connection.UseCurrentUser ? null : connection.Username, 
          connection.UseCurrentUser ? null : connection.Password, 
          AuthenticationTypes.Secure))
        {

          if (CancelReport)
            return;

          if (memberEntry.Properties.Contains("memberOf"))
          {
            foreach (Object curObj in memberEntry.Properties["memberOf"])
            {
              string curString = Convert.ToString(curObj);

              if (!memberList.Contains(curString))
                memberList.Add(curString);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Unexpected error while getting universal groups from GC.", ex);
      }
    }

    #endregion

    #region Get DN from AD SPath
    private String GetDN(String input)
    {
      //format "LDAP://dc.host.com/CN=TEST"
      String DN = input;
      if (DN.IndexOf("LDAP://") > -1)
        DN = DN.Remove(0, DN.IndexOf("LDAP://") + 7);

      if (DN.IndexOf('/') > -1)
        DN = DN.Remove(0, DN.IndexOf('/') + 1);

      return DN;
    }

    #endregion

    #region Logon Count

    /// <summary>
    /// Returns the most recent logon seen on any DC read so far. It takes the latest of this DC's
    /// lastLogon, lastLogonTimestamp and the saved "lastlogon", and for non-user objects also
    /// pwdLastSet when it differs from whenCreated. It also records in "&lt;dc&gt;_lastlogonDC"
    /// whether this DC gave the newest value. Example: DC1 reports 09:00 and DC2 11:00, so after
    /// DC2 the value is 11:00 with DC2 as last DC. If DC2 had reported 08:00, the value stays 09:00
    /// and DC2's entry is empty.
    /// </summary>
    private object GetLastLogon(SearchResult searchResult, ReportRecord record)
    {
      try
      {
        // Already computed for this DC, for example by the LastDC field, so the stored value is
        // returned.
        if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogon"))
          return record.ExtraFieldItems[domainControllerName + "_lastlogon"];

        // LastLogon is not replicated
        DateTime timer = GetDateTime(searchResult, "lastlogon");
        DateTime timerLastLogonTimestamp = GetDateTime(searchResult, "lastlogontimestamp");

        DateTime tempTimer = DateTime.MinValue;

        if (!searchResult.Properties.Contains("samaccounttype"))
          return string.Empty;

        // samaccounttype equal to the value this code treats as a user. Only other object types
        // get the pwdLastSet step below.
        bool Object_Is_User = (int)searchResult.Properties["samaccounttype"][0] == 805306368;
        object savedLastLogon = null;

        if (record.ExtraFieldItems.ContainsKey("lastlogon"))
        {
          savedLastLogon = record.ExtraFieldItems["lastlogon"];
          if (savedLastLogon != null)
            tempTimer = (DateTime)savedLastLogon;
        }

        if (!Object_Is_User)
        {
          DateTime tempPwdLastSet = GetDateTime(searchResult, "pwdlastset");
          DateTime tempWhenCreated = DateTime.MinValue;            

          if (searchResult.Properties.Contains("whencreated"))
            tempWhenCreated = DateTime.SpecifyKind(
              DateTime.Parse(Convert.ToString(searchResult.Properties["whencreated"][0]).Replace(".0Z", string.Empty)),
              DateTimeKind.Utc)
              .ToLocalTime();

          //        Correct INT12 for accounts with set pwdLastSet value and Password Never Expires flag
          //
          if ((!tempWhenCreated.ToString("yyyyMMddhhmmss").Equals(tempPwdLastSet.ToString("yyyyMMddhhmmss"))) &&
            timer.CompareTo(tempPwdLastSet) < 0)
            timer = tempPwdLastSet;
        }

        if (timer.CompareTo(timerLastLogonTimestamp) < 0)
          timer = timerLastLogonTimestamp;

        // Equal times keep the saved value and mark this DC as not newer, so the last DC stays the
        // one that reported the time first.
        if (timer.CompareTo(tempTimer) <= 0)
        {
          timer = tempTimer;

          if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogonDC"))
            record.ExtraFieldItems[domainControllerName + "_lastlogonDC"] = string.Empty;
          else
            record.ExtraFieldItems.Add(domainControllerName + "_lastlogonDC", string.Empty);
        }
        else
        {
          if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogonDC"))
            record.ExtraFieldItems[domainControllerName + "_lastlogonDC"] = domainControllerName;
          else
            record.ExtraFieldItems.Add(domainControllerName + "_lastlogonDC", domainControllerName);
        }

        // A MinValue result means no DC has reported a logon, and the field shows "".
        if (timer != DateTime.MinValue)
        {
          if (record.ExtraFieldItems.ContainsKey("lastlogon"))
            record.ExtraFieldItems["lastlogon"] = timer;
          else
            record.ExtraFieldItems.Add("lastlogon", timer);


          if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogon"))
            record.ExtraFieldItems[domainControllerName + "_lastlogon"] = timer;
          else
            record.ExtraFieldItems.Add(domainControllerName + "_lastlogon", timer);
          return timer;
        }

        if (record.ExtraFieldItems.ContainsKey("lastlogon"))
          record.ExtraFieldItems["lastlogon"] = DateTime.MinValue;
        else
          record.ExtraFieldItems.Add("lastlogon", DateTime.MinValue);

        if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogonDC"))
          record.ExtraFieldItems[domainControllerName + "_lastlogonDC"] = string.Empty;
        else
          record.ExtraFieldItems.Add(domainControllerName + "_lastlogonDC", string.Empty);

        return string.Empty;
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Error processing Last Logon field.", ex);
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns the DC that gave the newest logon. An empty "&lt;dc&gt;_lastlogonDC" means this DC
    /// was not newer, so the field keeps what an earlier DC pass stored in FieldItems under
    /// fieldId. On the first pass with no logon data that is "", because the field is not in
    /// FieldItems yet.
    /// </summary>
    private string GetLastDC(SearchResult searchResult, ReportRecord record, int fieldId)
    {
      try
      {
        if (!searchResult.Properties.Contains("samaccounttype"))
          return string.Empty;

        string dcName = null;

        // if value has been calculated get it else calculate log on to get dc name from record cache
        if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_lastlogonDC"))
          dcName = (string)record.ExtraFieldItems[domainControllerName + "_lastlogonDC"];
        else
        {
          // Fills the "<dc>_lastlogonDC" entry read on the next line.
          GetLastLogon(searchResult, record);

          dcName = (string)record.ExtraFieldItems[domainControllerName + "_lastlogonDC"];
        }

        if (dcName != null)
        {
          if (dcName == string.Empty)
            return record.FieldItems.ContainsKey(fieldId) ? (string)record.FieldItems[fieldId] : "";

          return dcName;
        }

        return string.Empty;
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Error processing Last Logon DC field.", ex);
        return string.Empty;
      }
    }

    #endregion    

    #region GetDateTime
    /// <summary>
    /// Turns a FILETIME attribute into local time. Zero, and values above DateTime.MaxValue.Ticks,
    /// leave MinValue. This is the rule the logon fields use.
    /// </summary>
    private DateTime GetDateTime(SearchResult searchResult, string fieldName)
    {
      DateTime tempTimer = DateTime.MinValue;

      if (searchResult.Properties.Contains(fieldName) && searchResult.Properties[fieldName].Count > 0)
      {
        long lngValue = (long)searchResult.Properties[fieldName][0];
        if (lngValue != 0 && lngValue <= DateTime.MaxValue.Ticks)
          tempTimer = DateTime.FromFileTimeUtc(lngValue).ToLocalTime();
      }

      return tempTimer;
    }

    #endregion

    #region GetBadPWDTime

    /// <summary>
    /// Keeps the latest bad-password time across DCs in "badpasswordtime". When this DC's time is
    /// newer, this DC's badPwdCount is saved too, so the count always comes from the DC with the
    /// latest failure. Example: DC1 at 09:00 with count 2, then DC2 at 10:00 with count 1, gives
    /// 10:00 and 1.
    /// </summary>
    private object GetBadPwdTime(SearchResult searchResult, ReportRecord record)
    {
      if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_badpasswordtime"))
        return record.ExtraFieldItems[domainControllerName + "_badpasswordtime"];

      DateTime timer = GetDateTimeAD(searchResult, "badpasswordtime");

      DateTime Tempdate = DateTime.MinValue;

      object savedValue = null;

      if (record.ExtraFieldItems.ContainsKey("badpasswordtime"))
      {
        savedValue = record.ExtraFieldItems["badpasswordtime"];
        if (savedValue != null)
          Tempdate = (DateTime)savedValue;
      }

      if (timer.CompareTo(Tempdate) <= 0)
      {
        timer = Tempdate;
      }
      else
      {
        int countValue = 0;
        if (searchResult.Properties.Contains("badpwdcount"))
          countValue = (int)searchResult.Properties["badpwdcount"][0];

        if (record.ExtraFieldItems.ContainsKey("badpwdcount"))
          record.ExtraFieldItems["badpwdcount"] = countValue;
        else
          record.ExtraFieldItems.Add("badpwdcount", countValue);
      }

      if (timer != DateTime.MinValue)
      {
        if (record.ExtraFieldItems.ContainsKey("badpasswordtime"))
          record.ExtraFieldItems["badpasswordtime"] = timer;
        else
          record.ExtraFieldItems.Add("badpasswordtime", timer);


        if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_badpasswordtime"))
          record.ExtraFieldItems[domainControllerName + "_badpasswordtime"] = timer;
        else
          record.ExtraFieldItems.Add(domainControllerName + "_badpasswordtime", timer);
        return timer;
      }

      return string.Empty;
    }


    /// <summary>
    /// Unlike GetDateTime, this also rejects negative values and Int64.MaxValue, the no-value marks
    /// of the password attributes.
    /// </summary>
    private DateTime GetDateTimeAD(SearchResult searchResult, string fieldName)
    {
      DateTime tempTimer = DateTime.MinValue;

      if (searchResult.Properties.Contains(fieldName) && searchResult.Properties[fieldName].Count > 0)
      {
        long lngValue = (long)searchResult.Properties[fieldName][0];
        if (lngValue > 0 && !lngValue.Equals(Int64.MaxValue))
          tempTimer = DateTime.FromFileTimeUtc(lngValue).ToLocalTime();
      }

      return tempTimer;
    }
    #endregion

    #region GetBadPwdCount
    private object GetBadPWDCount(SearchResult value, ReportRecord record)
    {
      // Only a DC already compared by GetBadPwdTime gives the saved count at once; each other DC
      // is compared first.
      if (record.ExtraFieldItems.ContainsKey(domainControllerName + "_badpasswordtime"))
        return record.ExtraFieldItems["badpwdcount"];

      // Runs the comparison for this DC. "badpwdcount" stays unset when no DC has reported a
      // bad-password time yet, and "" is returned then.
      GetBadPwdTime(value, record);

      if (record.ExtraFieldItems.ContainsKey("badpwdcount"))
        return record.ExtraFieldItems["badpwdcount"];

      return string.Empty;
    }

    #endregion

    #region GetHMC

    /// <summary>
    /// Reads the group's member attribute in ranges and binds each member at the global catalog. It
    /// returns true at the first foreignSecurityPrincipal.
    /// </summary>
    private bool HaveExternalMembers(SearchResult searchResult)
    {
      using (DirectoryEntry entry = searchResult.GetDirectoryEntry())
      using (DirectorySearcher searcher = new DirectorySearcher(entry, "objectClass=*"))
      {
        searcher.PageSize = 1000;
        searcher.CacheResults = false;
        searcher.SearchScope = SearchScope.Base;

        bool rangeFinished = false;
        bool firstZero = false;
        int currentRange1 = 0;
        int currentRange2 = 999;

        string rangeString = string.Empty;

        while (!rangeFinished)
        {
          // The first request asks for values 0-999, and each later request starts after the last
          // upper bound. When the requested range name is not in the result (the server labels the
          // final chunk with "-*"), the next request uses "start-*". That request always ends the
          // loop.
          rangeString = firstZero ? "member;Range=" + currentRange1 + "-*" : "member;Range=" + currentRange1 + "-" + currentRange2;

          searcher.PropertiesToLoad.Clear();
          searcher.PropertiesToLoad.Add(rangeString);

          SearchResult result = searcher.FindOne();

          if (result.Properties.Contains(rangeString))
          {
            foreach (object curObj in result.Properties[rangeString])
            {
              if (CancelReport)
                return false;
              string memberDN = (string)curObj;

              using (DirectoryEntry memberEntry = new DirectoryEntry("LDAP://" + gcIp + "/" +
                memberDN.Replace("/", "\\/"),
                connection.UseCurrentUser ? null : connection.Username,
                connection.UseCurrentUser ? null : connection.Password, 
                AuthenticationTypes.Secure))
              {
                if (memberEntry.SchemaClassName.ToLower().Equals("foreignsecurityprincipal"))
                  return true;
              }
            }

            currentRange1 = currentRange2 + 1;
            currentRange2 += 999;

            rangeFinished = firstZero;
          }
          else
          {
            rangeFinished = firstZero;

            if (!firstZero)
              firstZero = true;
          }
        }
      }

      return false;
    }
    #endregion

    #region Get Direct MemberOf GroupType Filtered

    /// <summary>
    /// Binds each direct group at the global catalog and keeps those whose groupType has a non-zero
    /// AND with groupType, or, with opposite, a zero AND. Matches are appended to the record list
    /// passed in. A group that cannot be read is logged and left out.
    /// </summary>
    private string GetGroupsByType(SearchResult value, int groupType, ReportField field, DirectoryEntry directoryEntry, List<string> localMemberList, ReportRecord record, bool opposite = false)
    {
      List<string> resultList = new List<string>();

      StringBuilder tempString;

      foreach (string group in GetDirectMemberOf(value, field, directoryEntry, record))
      {
        using (DirectoryEntry groupEntry = new DirectoryEntry("LDAP://" + gcIp + "/" + group.Replace("/", "\\/")))
        {
          try
          {
            if (!connection.UseCurrentUser)
            {
              groupEntry.Username = connection.Username;
              groupEntry.Password = connection.Password;
            }
            groupEntry.AuthenticationType = AuthenticationTypes.Secure;


            if (groupEntry.Properties.Contains("groupType"))
            {
              Int64 typeValue = Convert.ToInt64(groupEntry.Properties["groupType"][0]);

              if (!opposite)
              {
                if ((typeValue & groupType) != 0)
                  resultList.Add(group);
              }
              else
              {
                if ((typeValue & groupType) == 0)
                  resultList.Add(group);
              }
            }
          }
          catch (Exception ex)
          {
            Logger.WriteLog("Unexpected error while getting memberOf and checking groupType.", ex);
          }
        }
      }

      localMemberList.AddRange(resultList);

      tempString = new StringBuilder();

      foreach (string group in resultList)
      {
        Logger.WriteLog("Result = " + group);
        tempString.Append((tempString.Length > 0 ? ";" + System.Environment.NewLine : "") + ADHelper.ProcessDN(group, DNFormat));
      }

      return tempString.ToString();
    }

    #endregion

    #region GetDirectMemberOf
    /// <summary>
    /// Direct memberships are memberOf plus the primary group resolved from the attribute named in
    /// ExtraNames[0]. With Options.UseGCUniversalGroups on, the groups that the global catalog
    /// lists for the DN in ExtraNames[2] are added. The sorted list is cached in record.MemberOf,
    /// so later calls for the record ignore the field argument.
    /// </summary>
    private List<string> GetDirectMemberOf(SearchResult searchResult, ReportField field, DirectoryEntry directoryEntry, ReportRecord record)
    {
      if (record.MemberOf == null)
      {
        List<string> tempList = new List<string>();
        string resultString = "";
        foreach (object curObj in searchResult.Properties["memberof"])
        {
          resultString = Convert.ToString(curObj);
          tempList.Add(resultString);
        }

        foreach (object obj in searchResult.Properties[field.ExtraNames[0]])
        {
          resultString = ADHelper.GetPrimaryGroup(
                Convert.ToInt32(obj),
                (byte[])searchResult.Properties["objectsid"][0],
                directoryEntry,
                PrimaryGroupCache);
          tempList.Add(resultString);
        }

        if (Options.UseGCUniversalGroups)
        {
          if (searchResult.Properties.Contains(field.ExtraNames[2]))
            GetUniversalGroupsGC((string)searchResult.Properties[field.ExtraNames[2]][0], tempList);
        }
        tempList.Sort();
        record.MemberOf = new List<string>();
        record.MemberOf.AddRange(tempList);
        return tempList;
      }

      return record.MemberOf;
    }
    #endregion

    #region Get Group/Universal/Distribution Members List
    /// <summary>
    /// Direct members come from the member attribute and, through GetPGMembers, from objects whose
    /// primaryGroupID equals the last part of the group's SID. For a SID ending in "-1105", that is
    /// a search for primaryGroupID=1105.
    /// </summary>
    private string GetGroupMembers(SearchResult value, ReportRecord record)
    {
      List<string> memberList;

      if (record.Members == null)
      {
        using (DirectoryEntry entry = value.GetDirectoryEntry())
        {
          record.Members = GetGroupMembers(entry);
          if (value.Properties.Contains("objectSid"))
          {
            SecurityIdentifier sid = new SecurityIdentifier((byte[])value.Properties["objectSid"][0], 0);

            string[] splitSIDString = sid.ToString().Split('-');

            if (splitSIDString.Length < 2)
            {
              Logger.WriteLog("Invalid objectSid. Not possible to get primary group members.");
              OnProgressChanged(new ProgressChangedArgs("Invalid objectSid. Not possible to get primary group members.", TYPE_WARN));
            }
            else
            {
              string primaryGroupID = splitSIDString[splitSIDString.Length - 1];
              GetPGMembers(record.Members, primaryGroupID);
            }
          }
          else
          {
            Logger.WriteLog("objectSid could not be found in SearchResult properties. Not possible to get primary group members.");
            OnProgressChanged(new ProgressChangedArgs("objectSid could not be found in SearchResult properties. Not possible to get primary group members.", TYPE_WARN));
          }
        }
      }

      // Members are listed by their formatted name, sorted, joined with ";" and a newline.
      memberList = record.Members.Values.Select(member => member.Name).ToList();

      memberList.Sort();
      return string.Join(";" + System.Environment.NewLine, memberList.ToArray());
    }

    /// <summary>
    /// Searches under rootEntry only, so objects of other domains that use this group as their
    /// primary group are not found. An error is logged and stops adding more members.
    /// </summary>
    private void GetPGMembers(Dictionary<string, MemberData> members, string primaryGroupID)
    {
      try
      {
        using (DirectorySearcher searcher = new DirectorySearcher(rootEntry))
        {
          searcher.Filter = "primaryGroupID=" + primaryGroupID;
          searcher.PageSize = 1000;
          searcher.PropertiesToLoad.Add("distinguishedName");

          using (SearchResultCollection results = searcher.FindAll())
          {
            foreach (SearchResult sr in results)
            {
              members.Add((string)sr.Properties["distinguishedName"][0], new MemberData(ADHelper.ProcessDN((string)sr.Properties["distinguishedName"][0], DNFormat)));
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.WriteLog("Unexpected error while locating objects that use this group as primary group", ex);
      }
    }

    /// <summary>
    /// Keys members by DN and stores the formatted name with the schema class. A member that cannot
    /// be bound keeps its raw DN and an empty class, so it is never recursed into. A
    /// foreignSecurityPrincipal is shown under the name SIDHelper resolves from its SID when that
    /// lookup works.
    /// </summary>
    private Dictionary<string, MemberData> GetGroupMembers(DirectoryEntry entry)
    {
      Dictionary<string, MemberData> groupMemberList = new Dictionary<string, MemberData>();

      using (DirectorySearcher searcher = new DirectorySearcher(entry, "objectClass=*"))
      {
        searcher.PageSize = 1000;
        searcher.CacheResults = false;
        searcher.SearchScope = SearchScope.Base;

        bool rangeFinished = false;
        bool firstZero = false;
        int currentRange1 = 0;
        int currentRange2 = 999;

        string rangeString = string.Empty;

        while (!rangeFinished)
        {
          // Same range loop as HaveExternalMembers.
          rangeString = firstZero ? "member;Range=" + currentRange1 + "-*" : "member;Range=" + currentRange1 + "-" + currentRange2;

          searcher.PropertiesToLoad.Clear();
          searcher.PropertiesToLoad.Add(rangeString);

          SearchResult result = searcher.FindOne();

          if (result.Properties.Contains(rangeString))
          {
            foreach (object curObj in result.Properties[rangeString])
            {
              if (CancelReport)
                return groupMemberList;
              string memberDN = (string)curObj;

              using (DirectoryEntry memberEntry = new DirectoryEntry("LDAP://" + gcIp + "/" +
                memberDN.Replace("/", "\\/"),
                connection.UseCurrentUser ? null : connection.Username,
                connection.UseCurrentUser ? null : connection.Password, 
                AuthenticationTypes.Secure))
              {

                string schemaClassName = string.Empty;
                string distinguishedName = string.Empty;
                try
                {
                  schemaClassName = memberEntry.SchemaClassName.ToLower();
                  distinguishedName = (string)memberEntry.Properties["distinguishedName"].Value;
                }
                catch(Exception ex)
                {
                  ExceptionHelperLog.Log(ex, "Failed to bind group member from '" + entry.Path + "'. Member - '" + memberDN + "'"); 
                  // no permissions or object does not exist specified in member property maybe?
                  distinguishedName = memberDN;
                }

                if (schemaClassName.Equals("foreignsecurityprincipal"))
                {
                  //      If SID then search for name
                  try
                  {
                    string name = SIDHelper.GetNameFromSID((SecurityIdentifier)new SecurityIdentifier(
                      (byte[])memberEntry.Properties["objectSid"].Value, 0), 
                domainControllerName, 
                distinguishedName);

                    groupMemberList.Add(distinguishedName,
                      new MemberData(ADHelper.ProcessDN(name, DNFormat), schemaClassName));
                    continue;
                  }
                  catch (Exception ex)
                  {
                    Logger.WriteLog("Unexpected error encountered during foreign SID lookup procedure.", ex);
                    // no permissions or fake member maybe?
                  }
                }

                groupMemberList.Add(distinguishedName,
                  new MemberData(ADHelper.ProcessDN(distinguishedName, DNFormat), schemaClassName));
              }
            }

            currentRange1 = currentRange2 + 1;
            currentRange2 += 999;

            rangeFinished = firstZero;
          }
          else
          {
            rangeFinished = firstZero;

            if (!firstZero)
              firstZero = true;
          }
        }
      }

      return groupMemberList;
    }

    /// <summary>
    /// Members of nested groups, built once per record from the direct members. The direct members
    /// themselves are only listed here when a nested group also contains them.
    /// </summary>
    private string GetInheritedMembers(SearchResult value, ReportRecord record)
    {
      if (record.Members == null)
        GetGroupMembers(value, record);

      if (record.InheritedMembers == null)
      {
        record.InheritedMembers = new Dictionary<string, MemberData>();

        foreach (string memberDN in record.Members.Keys)
          GetInheritedMembers(record.InheritedMembers, memberDN, record.Members[memberDN], 0);
      }

      if (CancelReport)
        return "";

      List<string> inheritedMembersList = record.InheritedMembers.Values.Select(member => member.Name).ToList();

      inheritedMembersList.Sort();

      return string.Join(";" + System.Environment.NewLine, inheritedMembersList.ToArray());
    }

    /// <summary>
    /// Descends only into members of class "group". Every member below level 0 is added before its
    /// group is read, so a cycle reaches an entry already present and stops.
    /// </summary>
    private void GetInheritedMembers(Dictionary<string, MemberData> inheritedMembers, string memberDN, MemberData memberData, int level)
    {
      if (CancelReport)
        return;

      if (!inheritedMembers.ContainsKey(memberDN))
      {
        try
        {
          if (level > 0)
            inheritedMembers.Add(memberDN, memberData);

          if (memberData.SchemaName.Equals("group"))
          {
            using (DirectoryEntry entry = new DirectoryEntry("LDAP://" + domainControllerName + "/" + memberDN.Replace("/", "\\/"),
              connection.UseCurrentUser ? null : connection.Username,
              connection.UseCurrentUser ? null : connection.Password, 
              AuthenticationTypes.Secure))
            {
              Dictionary<string, MemberData> memberList = GetGroupMembers(entry);

              foreach (string subMemberDN in memberList.Keys)
                GetInheritedMembers(inheritedMembers, subMemberDN, memberList[subMemberDN], level + 1);
            }
          }
        }
        catch (Exception ex)
        {
          ExceptionHelperLog.Log(ex, "Unexpected error while getting members for object " + memberDN);
        }
      }
    }

    /// <summary>
    /// Direct and inherited names together, sorted, with duplicate names removed.
    /// </summary>
    private string GetGroupMembersAll(SearchResult value, ReportRecord record)
    {
      List<MemberData> members = new List<MemberData>();
      if (record.InheritedMembers == null)
        GetInheritedMembers(value, record);

      members.AddRange(record.Members.Values.ToList());
      members.AddRange(record.InheritedMembers.Values.ToList());

      List<string> memberList = members.Select(member => member.Name).ToList();

      memberList.Sort();
      return string.Join(";" + System.Environment.NewLine, memberList.Distinct().ToArray());
    }

    private int GetGroupMembersCount(SearchResult value, ReportRecord record)
    {
      if (record.Members == null)
        GetGroupMembers(value, record);

      return record.Members.Count();
    }

    /// <summary>
    /// Adds the two counts as they are, without the name de-duplication that GetGroupMembersAll
    /// applies.
    /// </summary>
    private int GetGroupMembersCountAll(SearchResult value, ReportRecord record)
    {
      if (record.Members == null)
        GetGroupMembers(value, record);

      if (record.InheritedMembers == null)
        GetInheritedMembers(value, record);

      return record.Members.Count() + record.InheritedMembers.Count();
    }
    #endregion

    #region Get Manager and description
    /// <summary>
    /// manager is checked before managedBy. An object with neither gives "", which the callers
    /// treat as no manager.
    /// </summary>
    private string GetManager(SearchResult value)
    {
      if (value.Properties.Contains("manager"))
        return Convert.ToString(value.Properties["manager"][0]);
      
      if (value.Properties.Contains("managedBy"))
        return Convert.ToString(value.Properties["managedBy"][0]);
      
      return "";
    }

    /// <summary>
    /// The caller owns and disposes the returned entry.
    /// </summary>
    private DirectoryEntry GetManagerEntry(string DN)
    {
      return new DirectoryEntry("LDAP://" + domainControllerName + "/" + DN.Replace("/", "\\/"),
        connection.UseCurrentUser ? null : connection.Username,
        connection.UseCurrentUser ? null : connection.Password, 
        AuthenticationTypes.Secure);
    }

    /// <summary>
    /// ManagerCache is shared by all records. A hit returns the cached description without setting
    /// record.ManagerDesc, so the field is recomputed through the cache on each call for that
    /// record. The account type is the schema class with its first letter upper-cased: "user" gives
    /// "User".
    /// </summary>
    private string GetManagerDesc(SearchResult value, ReportRecord record)
    {
      string managerDN = GetManager(value);

      if (!String.IsNullOrEmpty(managerDN))
      {
        if (!ManagerCache.ContainsKey(managerDN))
        {
          using (DirectoryEntry manager = GetManagerEntry(managerDN))
          {
            string description = string.Empty;
            if (manager.Properties.Contains("description"))
              description = Convert.ToString(manager.Properties["description"].Value);

            record.ManagerDesc = description;
            char letter = Char.ToUpper(manager.SchemaClassName[0]);
            string accType = letter + manager.SchemaClassName.Substring(1);

            record.ManagerAccType = accType;

            ManagerCache.Add(managerDN, new ManagerData(accType, description));
            return description;
          }
        }
        else
          return ManagerCache[managerDN].Description;
        
      }

      return string.Empty;
    }

    private object GetManagerAccType(SearchResult value, ReportRecord record)
    {
      string managerDN = GetManager(value);

      if (!String.IsNullOrEmpty(managerDN))
      {
        if (!ManagerCache.ContainsKey(managerDN))
        {
          using (DirectoryEntry manager = GetManagerEntry(managerDN))
          {
            char letter = Char.ToUpper(manager.SchemaClassName[0]);
            string accType = letter + manager.SchemaClassName.Substring(1);
            string description = string.Empty;
            if (manager.Properties.Contains("description"))
              description = Convert.ToString(manager.Properties["description"].Value);

            record.ManagerDesc = description;
            record.ManagerAccType = accType;

            ManagerCache.Add(managerDN, new ManagerData(accType, description));
            return accType;
          }
        }
        else
          return ManagerCache[managerDN].AccountType;
      }

      return string.Empty;
    }
    #endregion
    #region Get Managed Account

    /// <summary>
    /// Fills record.ManagedAccount through GetManagedAcc first if needed. An object without a DN
    /// leaves the list empty, giving 0.
    /// </summary>
    private int GetManagedAccCount(SearchResult value, ReportRecord record)
    {
      if (record.ManagedAccount == null)
        GetManagedAcc(value, record, true);
      return record.ManagedAccount.Count();
    }

    /// <summary>
    /// Searches under rootEntry for objects whose manager or managedBy equals this object's DN. The
    /// DN is escaped with ADHelper.FixLdapSpecialChars before it goes into the filter. With
    /// countOnly the list is filled but "" is returned.
    /// </summary>
    private string GetManagedAcc(SearchResult value, ReportRecord record, bool countOnly = false)
    {
      if (record.ManagedAccount == null)
      {
        record.ManagedAccount = new List<string>();

        string distinguishedName = "";
        if (value.Properties.Contains("distinguishedname"))
          distinguishedName = Convert.ToString(value.Properties["distinguishedname"][0]);
        else
          return string.Empty;

        distinguishedName = ADHelper.FixLdapSpecialChars(distinguishedName);
        try
        {
          using (DirectorySearcher searcher = new DirectorySearcher(rootEntry))
          {
            searcher.PageSize = 1000;
            searcher.PropertiesToLoad.Add("distinguishedname");
            searcher.Filter = string.Format("(|(manager={0})(managedBy={0}))", distinguishedName);
            searcher.CacheResults = false;

            using (SearchResultCollection results = searcher.FindAll())
            {
              string Value = string.Empty;
              foreach (SearchResult sr in results)
              {

                if (sr.Properties.Contains("distinguishedname"))
                {
                  Value = Convert.ToString(sr.Properties["distinguishedname"][0]);
                  Value = ADHelper.ProcessDN(Value, DNFormat);

                  record.ManagedAccount.Add(Value);
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          Logger.WriteLog("Unexpected error searching objects managed by " + distinguishedName, ex);
        }
        record.ManagedAccount.Sort();
      }

      return countOnly ? string.Empty : string.Join(";" + System.Environment.NewLine, record.ManagedAccount.ToArray());
    }
    #endregion

    /// <summary>
    /// Counts the direct children once per record and sorts them into user, computer and group by
    /// schema class. Other classes count only toward the total. Deleted objects are not counted, so
    /// their counts stay at whatever the record starts with.
    /// </summary>
    private void GetChildObjectCounts(SearchResult value, ReportRecord record)
    {
      int totalChildrenCount = 0;
      int computers = 0;
      int users = 0;
      int groups = 0;

      //count Child Objects, count # of Child User accounts, count # of Child Computers accounts & Child Group accounts
      if (!IsDeleted(value))
      {
        if (!record.ChildsCounted)
        {
          using (DirectoryEntry valueEntry = value.GetDirectoryEntry())
          {
            foreach (DirectoryEntry entryChild in valueEntry.Children)
            {
              totalChildrenCount++;

              if (string.Equals(entryChild.SchemaClassName, "user", StringComparison.OrdinalIgnoreCase))
                users++; //user account
              else if (string.Equals(entryChild.SchemaClassName, "computer", StringComparison.OrdinalIgnoreCase))
                computers++; //computer account
              else if (string.Equals(entryChild.SchemaClassName, "group", StringComparison.OrdinalIgnoreCase))
                groups++; //group account 
            }
          }

          record.ChildCount = totalChildrenCount;
          record.ChildPcCount = computers;
          record.ChildGroupCount = groups;
          record.ChildUserCount = users;
          record.ChildsCounted = true;
        }
      }
    }
  }
}
