/*
 * Bundles the connection details and lookup caches that field readers need while filling a report.
 * The constructor only stores references, so the caller's dictionaries and objects are shared
 * rather than copied. Entries added to a cache through one instance are therefore visible to every
 * holder of the same dictionary. The record and directory entry are not set by the constructor and
 * must be assigned before a reader uses them.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using ADFastReporter.Core;

namespace ADFastReporter.Models.ReportFields
{
    public class FieldParams
    {
        public FieldParams(Dictionary<int, string> primaryGroupCache, Connection connection, string domainControllerName, DNDisplayFormat dnFormat, bool includeDeletedObjects, DirectoryEntry rootEntry, string gcIp, Dictionary<string, List<string>> groupCache, Dictionary<string, ManagerData> managerCache, bool version2008, Forest currentForest, DomainSettings domainSettings)
        {
            this.primaryGroupCache = primaryGroupCache;
            this.connection = connection;
            this.domainControllerName = domainControllerName;
            this.dnFormat = dnFormat;
            this.includeDeletedObjects = includeDeletedObjects;
            this.rootEntry = rootEntry;
            this.gcIp = gcIp;
            this.groupCache = groupCache;
            this.managerCache = managerCache;
            this.version2008 = version2008;
            this.currentForest = currentForest;
            DomainSettings = domainSettings;
        }

        /// <summary>
        /// The primary group cache and the connection have private setters, so only the constructor
        /// sets them. The other settings can be reassigned later.
        /// </summary>
        public Dictionary<int, string> primaryGroupCache { get; private set; }
        public Connection connection { get; private set; }
        public string domainControllerName { get; set; }
        public DNDisplayFormat dnFormat { get; set; }
        public bool includeDeletedObjects { get; set; }
        public DirectoryEntry rootEntry { get; set; }
        public string gcIp { get; set; }
        /// <summary>
        /// These two caches are public fields rather than properties, but they hold the same
        /// dictionary objects the caller passed in.
        /// </summary>
        public Dictionary<string, List<string>> groupCache;
        public Dictionary<string, ManagerData> managerCache;

        public bool version2008 { get; set; }

        /// <summary>
        /// This property is get-only, so it is fixed once the constructor has run.
        /// </summary>
        public DomainSettings DomainSettings { get; }
        public Forest currentForest;

        /// <summary>
        /// The record and directory entry being filled, for the static field readers.
        /// </summary>
        public ReportRecord record;
        public DirectoryEntry directoryEntry;
    }
}
