/*
 * Produces Group Policy columns from a search result's gPLink or GPO DN. It either reads the link
 * string itself or matches a GPO DN against process-wide caches of which sites, OUs and domains
 * link to which GPOs. Each cache is built lazily by its own loader on first use, from the domain
 * controller and forest in fieldParams. A cache is then kept for the life of the process, so links
 * changed later are not seen. GPO display names are cached the same way, keyed by the raw link
 * entry.
 */
using ADFastReporter.Core;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace ADFastReporter.Models.ReportFields
{
    public static class GPOReportField
    {
        #region GPO Linked Cache
        //This dictionary contains site as key, List<string> as value. List<string> object has GPO DNs linked to the Site.
        private static Dictionary<string, List<string>> SiteGPOLinkCache = null;
        /// <summary>
        /// A null cache means it has not been loaded yet. The loaders set an empty dictionary
        /// before querying, so a failed load leaves the cache empty or partial and it is not tried
        /// again.
        /// </summary>
        private static Dictionary<string, List<string>> OUGPOLinkCache = null;
        private static Dictionary<string, List<string>> DomainGPOLinkCache = null;
        #endregion

        //This dictionary contains GPO DNs as Key, GPO Names as Value.
        private static Dictionary<string, string> GPONameCache = new Dictionary<string, string>();
        public static object GetValue(BaseReportField field, SearchResult value, FieldParams fieldParams)
        {
            switch (field.DataType)
            {
                case FieldDataTypes.HAS_GPO:
                    // Any '[' in the gPLink text means at least one link entry is present; an
                    // empty string gives false.
                    return Convert.ToString(value.Properties[field.Name][0]).IndexOf("[") > -1;
                case FieldDataTypes.GPO_LINKED:
                    var sb = new System.Text.StringBuilder();
                    string gponame = "";
                    foreach (string x in Convert.ToString(value.Properties[field.Name][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (String.IsNullOrWhiteSpace(x))
                        {
                            continue;
                        }
                        // The name cache key is the whole unparsed entry, so the same GPO linked
                        // with different options is looked up separately.
                        if (GPONameCache.ContainsKey(x))
                        {
                            gponame = GPONameCache[x];
                        }
                        else
                        {
                            string dn = x.Remove(x.Length - 2).Substring(8);
                            // Falls back to the DN when the GPO has no displayName. Such names are
                            // never added to the name cache, so the lookup runs again for the next
                            // record.
                            gponame = dn;
                            // A '/' in the DN is escaped because in an ADsPath it would separate
                            // the server from the object. With UseCurrentUser, null credentials
                            // bind as the current Windows identity.
                            using (var gpo = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/" + dn.Replace("/", "\\/"),
                            fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password,
                            AuthenticationTypes.Secure))
                            {
                                if (gpo.Properties.Contains("displayName"))
                                {
                                    gponame = Convert.ToString(gpo.Properties["displayName"].Value);
                                    GPONameCache.Add(x, gponame);
                                }
                            }
                        }
                        // Names are joined with ";" and a line break, with no separator before the
                        // first name.
                        sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + gponame);
                    }

                    return sb.ToString();
                case FieldDataTypes.GPO_LINKED_OBJECTS:
                    // The GPO DN is lowercased because the link caches store GPO DNs in lowercase
                    // and compare them with case-sensitive Equals.
                    return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), (int)GPOObjectTypes.ALL);
                case FieldDataTypes.GPO_LINKED_SITES:
                    return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), (int)GPOObjectTypes.SITE);
                case FieldDataTypes.GPO_LINKED_OU:
                    return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), (int)GPOObjectTypes.OU);
                case FieldDataTypes.GPO_LINKED_DOMAIN:
                    return GetGPOLinkedObjects(fieldParams, ((string)value.Properties[field.Name][0]).ToLower(), (int)GPOObjectTypes.DOMAIN);
                default:
                    throw new ArgumentException("Unknown data type for GPOReportField field. DataType = " + field.DataType.ToString());
            }
        }

        /// <summary>
        /// Collects the containers that link to GPODN. Sites and OUs go through ADHelper.ProcessDN
        /// for the chosen DN format, and domain names are appended as stored. Output order is
        /// sites, then OUs, then domains, joined with ";" and a line break. If nothing links to the
        /// GPO, the result is an empty string.
        /// </summary>
        private static string GetGPOLinkedObjects(FieldParams fieldParams, string GPODN, int objectType = (int)GPOObjectTypes.ALL)
        {
            var sites = new List<string>();
            var domains = new List<string>();
            switch (objectType)
            {
                case (int)GPOObjectTypes.ALL:
                    GetGPOLinkedSites(fieldParams);
                    GetGPOLinkedOU(fieldParams);
                    GetGPOLinkedDomains(fieldParams);
                    // Each linking container's whole list is scanned, so a GPO listed twice in one
                    // container's gPLink adds that container twice.
                    foreach (var siteDN in SiteGPOLinkCache.Keys)
                    {
                        foreach (var gpoDN in SiteGPOLinkCache[siteDN])
                        {
                            if (gpoDN.Equals(GPODN))
                            {
                                //Items which added to the sites list will be processed by DNFormat, the other items will be added as it is
                                sites.Add(siteDN);
                            }
                        }
                    }

                    // OU DNs go into the sites list because both need DN formatting; only domains
                    // bypass it.
                    foreach (var ouDN in OUGPOLinkCache.Keys)
                    {
                        foreach (var gpoDN in OUGPOLinkCache[ouDN])
                        {
                            if (gpoDN.Equals(GPODN))
                            {
                                //Items which added to the sites list will be processed by DNFormat, the other items will be added as it is
                                sites.Add(ouDN);
                            }
                        }
                    }

                    // Domain keys are the forest's domain names, and they are appended without DN
                    // formatting.
                    foreach (var domainDN in DomainGPOLinkCache.Keys)
                    {
                        foreach (var gpoDN in DomainGPOLinkCache[domainDN])
                        {
                            if (gpoDN.Equals(GPODN))
                            {
                                //Items which added to the sites list will be processed by DNFormat, the other items will be added as it is
                                domains.Add(domainDN);
                            }
                        }
                    }
                    break;
                // The single-type cases load only the cache they need, so a report with just the
                // OU column never queries sites or domains.
                case (int)GPOObjectTypes.SITE:
                    GetGPOLinkedSites(fieldParams);
                    foreach (var siteDN in SiteGPOLinkCache.Keys)
                    {
                        foreach (var gpoDN in SiteGPOLinkCache[siteDN])
                        {
                            if (gpoDN.Equals(GPODN))
                            {
                                //Items which added to the sites list will be processed by DNFormat, the other items will be added as it is
                                sites.Add(siteDN);
                            }
                        }
                    }
                    break;
                case (int)GPOObjectTypes.OU:
                    GetGPOLinkedOU(fieldParams);
                    foreach (var ouDN in OUGPOLinkCache.Keys)
                    {
                        foreach (var gpoDN in OUGPOLinkCache[ouDN])
                        {
                            if (gpoDN.Equals(GPODN))
                            {
                                //Items which added to the sites list will be processed by DNFormat, the other items will be added as it is
                                sites.Add(ouDN);
                            }
                        }
                    }
                    break;
                case (int)GPOObjectTypes.DOMAIN:
                    GetGPOLinkedDomains(fieldParams);
                    foreach (var domainDN in DomainGPOLinkCache.Keys)
                    {
                        foreach (var gpoDN in DomainGPOLinkCache[domainDN])
                        {
                            if (gpoDN.Equals(GPODN))
                            {
                                //Items which added to the sites list will be processed by DNFormat, the other items will be added as it is
                                domains.Add(domainDN);
                            }
                        }
                    }
                    break;
            }

            var sb = new System.Text.StringBuilder();

            foreach (var site in sites)
            {
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + ADHelper.ProcessDN(site, fieldParams.connection, fieldParams.domainControllerName, fieldParams.dnFormat));
            }

            foreach (var domain in domains)
            {
                sb.Append((sb.Length > 0 ? ";" + Environment.NewLine : "") + domain);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Builds the site link cache once. It reads the configuration naming context from the DC's
        /// rootDSE, then searches under CN=Sites in it for site objects that have a gPLink.
        /// </summary>
        private static void GetGPOLinkedSites(FieldParams fieldParams)
        {
            if (SiteGPOLinkCache != null)
            {
                return;
            }

            SiteGPOLinkCache = new Dictionary<string, List<string>>();
            var configurationNC = string.Empty;
            try
            {
                using (var rootDSE = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/rootDSE",
                        fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.Secure))
                {
                    configurationNC = Convert.ToString(rootDSE.Properties["configurationNamingContext"][0]);
                    using (var sitesEntry = new DirectoryEntry("LDAP://" + fieldParams.domainControllerName + "/CN=Sites," + configurationNC,
                        fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Username, fieldParams.connection.UseCurrentUser ? null : fieldParams.connection.Password, AuthenticationTypes.Secure))
                    {
                        using (var sitesSearcher = new DirectorySearcher(sitesEntry))
                        {
                            // CacheResults is off so that ADSI does not keep a client-side copy of
                            // the result set.
                            sitesSearcher.CacheResults = false;
                            sitesSearcher.Filter = "(&(objectCategory=site)(gPLink=*))";
                            sitesSearcher.PropertiesToLoad.Add("distinguishedName");
                            sitesSearcher.PropertiesToLoad.Add("gPLink");
                            using (var sites = sitesSearcher.FindAll())
                            {
                                foreach (SearchResult site in sites)
                                {
                                    var gplinkValue = Convert.ToString(site.Properties["gPLink"][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);
                                    var lstGPOs = new List<string>();
                                    foreach (string gpo in gplinkValue)
                                    {
                                        // Each entry is reduced to its lowercased GPO DN with the
                                        // same Remove and Substring steps as the display-name
                                        // lookup.
                                        lstGPOs.Add(gpo.Remove(gpo.Length - 2).Substring(8).ToLower());
                                    }
                                    // The key is the site's distinguishedName exactly as returned,
                                    // not lowercased.
                                    SiteGPOLinkCache.Add((string)site.Properties["distinguishedName"][0], lstGPOs);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure ends loading silently. The dictionary created above keeps the sites
                // already added, and the null check stops later retries.
                return;
            }
        }

        /// <summary>
        /// Builds the OU link cache once by searching beneath fieldParams.rootEntry, in the
        /// searcher's default subtree scope, for organizational units that have a gPLink.
        /// </summary>
        private static void GetGPOLinkedOU(FieldParams fieldParams)
        {
            if (OUGPOLinkCache != null)
            {
                return;
            }

            OUGPOLinkCache = new Dictionary<string, List<string>>();

            try
            {
                using (var ousSearcher = new DirectorySearcher(fieldParams.rootEntry))
                {
                    ousSearcher.CacheResults = false;
                    ousSearcher.Filter = "(&(objectCategory=organizationalUnit)(gPLink=*))";
                    ousSearcher.PropertiesToLoad.Add("distinguishedName");
                    ousSearcher.PropertiesToLoad.Add("gPLink");
                    using (var ous = ousSearcher.FindAll())
                    {
                        foreach (SearchResult ou in ous)
                        {
                            var gplinkValue = Convert.ToString(ou.Properties["gPLink"][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);
                            var lstGPOs = new List<string>();
                            foreach (string gpo in gplinkValue)
                            {
                                // Unlike the site and domain loaders, this loader skips blank
                                // pieces and pieces of two characters or fewer before trimming.
                                if (!(String.IsNullOrWhiteSpace(gpo)) && gpo.Length > 2)
                                {
                                    lstGPOs.Add(gpo.Remove(gpo.Length - 2).Substring(8).ToLower());
                                }
                            }
                            OUGPOLinkCache.Add((string)ou.Properties["distinguishedName"][0], lstGPOs);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Failures are swallowed as with sites; the cache stays as far as it was filled.
                return;
            }
        }

        /// <summary>
        /// Builds the domain link cache once from the root entry of every domain in
        /// fieldParams.currentForest, keyed by domain name. With no forest the method returns
        /// before creating the dictionary. The cache then stays null, and the load is tried again
        /// on the next call.
        /// </summary>
        private static void GetGPOLinkedDomains(FieldParams fieldParams)
        {
            if (DomainGPOLinkCache != null)
            {
                return;
            }

            if (fieldParams.currentForest == null)
            {
                return;
            }

            DomainGPOLinkCache = new Dictionary<string, List<string>>();

            try
            {
                foreach (Domain domain in fieldParams.currentForest.Domains)
                {
                    using (var domainEntry = domain.GetDirectoryEntry())
                    {
                        // Domains without a gPLink attribute get no entry, so they never match any
                        // GPO.
                        if (domainEntry.Properties.Contains("gPLink"))
                        {
                            var gplinkValue = Convert.ToString(domainEntry.Properties["gPLink"][0]).Split(new char[] { ']' }, StringSplitOptions.RemoveEmptyEntries);
                            var lstGPOs = new List<string>();
                            foreach (var gpo in gplinkValue)
                            {
                                lstGPOs.Add(gpo.Remove(gpo.Length - 2).Substring(8).ToLower());
                            }
                            DomainGPOLinkCache.Add(domain.Name, lstGPOs);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
