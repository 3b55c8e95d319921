/*
 * Produces the Group Policy values of a report: whether the field's attribute holds any link
 * entry, the display names of the GPOs it links, and, for a GPO, the sites, OUs and domains whose
 * gPLink points at it. GetValue picks the case from field.DataType. The linked-object cases build
 * reverse lookup caches on first use, mapping each site DN, OU DN and domain name to the
 * lower-cased GPO DNs in its gPLink, then scan them for the lower-cased value of the field's
 * attribute. All caches live in the instance, so they are filled once and reused for every later
 * record.
 */
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Text;

namespace ADFastReporter.FieldProcessor;

public class GPOFieldProcessor : IFieldProcessor
{
    /// <summary>
    /// Null until GetGPOLinkedSites first runs; null means not yet loaded, while an empty
    /// dictionary means loaded with no results or a failed query, and is never reloaded.
    /// </summary>
    private Dictionary<string, List<string>> SiteGPOLinkCache;//<Site Distinguished Name, List<GPO Distinguished Name>>
    /// <summary>
    /// Same null-means-unloaded rule, filled by GetGPOLinkedOU from the search root in fieldParams.
    /// </summary>
    private Dictionary<string, List<string>> OUGPOLinkCache;//<OUName, List<GPO Distinguished Name>>
    /// <summary>
    /// Keyed by the domain's Name from the forest rather than by a DN, which is why its keys are
    /// printed without going through ProcessDN.
    /// </summary>
    private Dictionary<string, List<string>> DomainGPOLinkCache;//<Domain Name, List<GPO Distinguished Name>>

    private Dictionary<string, string> GPONameCache = new Dictionary<string, string>();// <gPLink entry, GPO displayName>

    public Object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams, DirectoryEntry directoryEntry, ADFastReporter.Models.ReportRecord record)
    {
        switch (field.DataType)
        {
            case FieldDataTypes.HAS_GPO:
                // True when the first value contains any '[', which starts every gPLink entry; an
                // empty value gives false.
                return Convert.ToString(value.Properties[field.Name][0]).IndexOf("[") > -1;
            case FieldDataTypes.GPO_LINKED:
                StringBuilder gpoLinks = new StringBuilder();
                string gpoName = "";
                string[] GPOs = Convert.ToString(value.Properties[field.Name][0]).Split(new char[] { ']', }, StringSplitOptions.RemoveEmptyEntries);
                string gpoDN;
                DirectoryEntry GPOEntry;
                foreach (string gpo in GPOs)
                {
                    if (string.IsNullOrWhiteSpace(gpo) || gpo.Length < 10) continue;
                    if (GPONameCache.ContainsKey(gpo))
                    {
                        gpoName = GPONameCache[gpo];
                    }
                    else
                    {
                        gpoDN = gpo.Remove(gpo.Length - 2).Substring(8);
                        // The DN is what gets shown if displayName cannot be read below.
                        gpoName = gpoDN;
                        // A '/' inside the DN would end the ADsPath early, so it is escaped as
                        // '\/'; with UseCurrentUser, a null user name and password make the bind
                        // use the process's own credentials.
                        GPOEntry = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/" + gpoDN.Replace("/", "\\/"), fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.Secure);
                        try
                        {
                            if (GPOEntry.Properties.Contains("displayName"))
                            {
                                gpoName = Convert.ToString(GPOEntry.Properties["displayName"].Value);
                                // Reached only when ContainsKey was false above, so Add cannot
                                // meet an existing key.
                                GPONameCache.Add(gpo, gpoName);
                            }
                        }
                        finally
                        {
                            // The entry is disposed even if reading displayName throws; that
                            // exception is not caught here and leaves GetValue.
                            GPOEntry?.Dispose();
                        }
                    }
                    // The separator ';' plus a newline goes only before the second and later
                    // names.
                    gpoLinks.Append((gpoLinks.Length > 0 ? ";" + Environment.NewLine : "") + gpoName);
                }
                return gpoLinks.ToString();
            case FieldDataTypes.GPO_LINKED_OBJECTS:
                // The value is lower-cased because GetLinkedGPODns lower-cases the cached GPO DNs
                // and Equals compares case-sensitively.
                return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower());
            case FieldDataTypes.GPO_LINKED_SITES:
                // The number picks which caches GetGPOLinkedObjects loads and scans: 1 sites, 2
                // OUs, 3 domains; GPO_LINKED_OBJECTS uses the default -1 for all three.
                return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), 1);
            case FieldDataTypes.GPO_LINKED_OU:
                return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), 2);
            case FieldDataTypes.GPO_LINKED_DOMAIN:
                return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), 3);
            default:
                // Any other data type ends in an ArgumentException naming it.
                throw new ArgumentException("Unknown data type for GPOReportField field. DataType = " + field.DataType.ToString());
        }
    }

    /// <summary>
    /// Loads only the caches the objectType needs, then collects every key whose link list holds
    /// GPODN; an objectType outside -1 to 3 loads and scans nothing and returns an empty string.
    /// </summary>
    private string GetGPOLinkedObjects(FieldParams fieldParams, string GPODN, int objectType = -1)
    {
        List<string> gpoLinkedObjects = new List<string>();
        List<string> gpoLinkedDomains = new List<string>();
        switch (objectType)
        {
            // Site and OU matches go to gpoLinkedObjects and domain matches to gpoLinkedDomains,
            // because only the DNs are formatted through ProcessDN at the end.
            case -1:
                GetGPOLinkedSites(fieldParams);
                GetGPOLinkedOU(fieldParams);
                GetGPOLinkedDomains(fieldParams);
                // If a loader's query failed, its cache is empty and this scan adds nothing, so
                // that kind of link is simply absent from the result.
                foreach (string key in SiteGPOLinkCache.Keys)
                {
                    foreach (string dn in SiteGPOLinkCache[key])
                    {
                        if (dn.Equals(GPODN))
                        {
                            gpoLinkedObjects.Add(key);
                        }
                    }
                }
                foreach (string key in OUGPOLinkCache.Keys)
                {
                    foreach (string dn in OUGPOLinkCache[key])
                    {
                        if (dn.Equals(GPODN))
                        {
                            gpoLinkedObjects.Add(key);
                        }
                    }
                }
                foreach (string key in DomainGPOLinkCache.Keys)
                {
                    foreach (string dn in DomainGPOLinkCache[key])
                    {
                        if (dn.Equals(GPODN))
                        {
                            gpoLinkedDomains.Add(key);
                        }
                    }
                }
                break;
            case 1:
                GetGPOLinkedSites(fieldParams);
                foreach (string key in SiteGPOLinkCache.Keys)
                {
                    foreach (string dn in SiteGPOLinkCache[key])
                    {
                        if (dn.Equals(GPODN))
                        {
                            gpoLinkedObjects.Add(key);
                        }
                    }
                }
                break;
            case 2:
                GetGPOLinkedOU(fieldParams);
                foreach (string key in OUGPOLinkCache.Keys)
                {
                    foreach (string dn in OUGPOLinkCache[key])
                    {
                        if (dn.Equals(GPODN))
                        {
                            gpoLinkedObjects.Add(key);
                        }
                    }
                }
                break;
            case 3:
                GetGPOLinkedDomains(fieldParams);
                foreach (string key in DomainGPOLinkCache.Keys)
                {
                    foreach (string dn in DomainGPOLinkCache[key])
                    {
                        if (dn.Equals(GPODN))
                        {
                            gpoLinkedDomains.Add(key);
                        }
                    }
                }
                break;
        }
        StringBuilder gpoLinkedObjectsAndDomains = new StringBuilder();
        // Sites and OUs come first in the output, in the caches' enumeration order, then domains.
        foreach (string gpoLinkedOU in gpoLinkedObjects)
        {
            // Each DN is formatted by ADHelper.ProcessDN according to fieldParams.dnFormat, using
            // the same connection and domain controller as the searches.
            gpoLinkedObjectsAndDomains.Append((gpoLinkedObjectsAndDomains.Length > 0 ? ";" + Environment.NewLine : "") + ADFastReporter.Core.ADHelper.ProcessDN(gpoLinkedOU, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
        }
        foreach (string gpoLinkedDomain in gpoLinkedDomains)
        {
            // Domain names are appended as the forest reported them.
            gpoLinkedObjectsAndDomains.Append((gpoLinkedObjectsAndDomains.Length > 0 ? ";" + Environment.NewLine : "") + gpoLinkedDomain);
        }
        return gpoLinkedObjectsAndDomains.ToString();
    }

    /// <summary>
    /// The lower-case GPO DNs of a gPLink value, whose entries read "[LDAP://DN;status]". Entries
    /// too short to hold a link are skipped.
    /// </summary>
    private static List<string> GetLinkedGPODns(object gPLink)
    {
        List<string> gpoDns = new List<string>();
        foreach (string gpo in Convert.ToString(gPLink).Split(new char[] { ']', }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (string.IsNullOrWhiteSpace(gpo) || gpo.Length < 10) continue;
            gpoDns.Add(gpo.Remove(gpo.Length - 2).Substring(8).ToLower());
        }
        return gpoDns;
    }

    private void GetGPOLinkedSites(FieldParams fieldParams)
    {
        // Returning on non-null means the sites are queried at most once per instance, even if
        // that one query failed.
        if (SiteGPOLinkCache != null)
        {
            return;
        }
        // The cache is created before the query, so an exception below leaves it empty, or partly
        // filled if the failure comes mid-loop, rather than null.
        SiteGPOLinkCache = new Dictionary<string, List<string>>();
        string Configuration_NC_DN = string.Empty;
        try
        {
            using (DirectoryEntry conentry = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/rootDSE", fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.Secure))
            {
                // Sites live in the configuration partition, not under the domain search root, so
                // that partition's DN is read from rootDSE on the chosen domain controller.
                Configuration_NC_DN = Convert.ToString(conentry.Properties["configurationNamingContext"][0]);
                using (DirectoryEntry siteEntry = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/CN=Sites," + Configuration_NC_DN, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.Secure))
                {
                    using (DirectorySearcher searcher = new DirectorySearcher(siteEntry))
                    {
                        // The results are read once in a single pass, so the searcher is told not
                        // to cache them on the client.
                        searcher.CacheResults = false;
                        searcher.Filter = "(&(objectCategory=site)(gPLink=*))";
                        searcher.PropertiesToLoad.Add("distinguishedName");
                        searcher.PropertiesToLoad.Add("gPLink");
                        using (SearchResultCollection searchResultCollection = searcher.FindAll())
                        {
                            foreach (SearchResult result in searchResultCollection)
                            {
                                // The site DN keeps its original case because it is only printed,
                                // while its GPO DNs are lower-cased for matching.
                                SiteGPOLinkCache.Add((string)result.Properties["distinguishedName"][0], GetLinkedGPODns(result.Properties["gPLink"][0]));
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }

    private void GetGPOLinkedOU(FieldParams fieldParams)
    {
        if (OUGPOLinkCache != null)
        {
            return;
        }
        OUGPOLinkCache = new Dictionary<string, List<string>>();
        try
        {
            // Searches below fieldParams.rootEntry, so only OUs under that root are found, with
            // whatever binding that entry already carries.
            using (DirectorySearcher OUSearcher = new DirectorySearcher(fieldParams.rootEntry))
            {
                OUSearcher.CacheResults = false;
                OUSearcher.Filter = "(&(objectCategory=organizationalUnit)(gPLink=*))";
                OUSearcher.PropertiesToLoad.Add("distinguishedName");
                OUSearcher.PropertiesToLoad.Add("gPLink");
                using (SearchResultCollection searchResultCollection = OUSearcher.FindAll())
                {
                    foreach (SearchResult result in searchResultCollection)
                    {
                        OUGPOLinkCache.Add((string)result.Properties["distinguishedName"][0], GetLinkedGPODns(result.Properties["gPLink"][0]));
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }

    private void GetGPOLinkedDomains(FieldParams fieldParams)
    {
        if (DomainGPOLinkCache != null)
        {
            return;
        }
        DomainGPOLinkCache = new Dictionary<string, List<string>>();
        // Without a forest there is no domain list; the cache stays empty and non-null, so domain
        // links are never looked up again by this instance.
        if (fieldParams.currentForest == null)
        {
            return;
        }
        try
        {
            // Each domain's root object is checked for a gPLink; a domain without one gets no key.
            foreach (Domain domain in fieldParams.currentForest.Domains)
            {
                using (DirectoryEntry domainEntry = domain.GetDirectoryEntry())
                {
                    if (domainEntry.Properties.Contains("gPLink"))
                    {
                        List<string> gpoDns = GetLinkedGPODns(domainEntry.Properties["gPLink"][0]);
                        // Keyed by domain.Name, which GetGPOLinkedObjects prints unchanged.
                        DomainGPOLinkCache.Add(domain.Name, gpoDns);
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }
}
