// Part of the stand-in for System.DirectoryServices off Windows (see DirectoryServices.cs): the
// System.DirectoryServices.ActiveDirectory types the project calls. A context's name is the server
// asked (a domain controller's address, or a domain name that resolves to one); the domain, forest,
// domain controllers and global catalog come from that server's rootDSE and directory objects.
namespace System.DirectoryServices.ActiveDirectory;

public enum DirectoryContextType { Domain = 0, Forest = 1, DirectoryServer = 2 }

/// <summary>The forest functional level (rootDSE forestFunctionality).</summary>
public enum ForestMode { Windows2008Forest = 3 }

public class DirectoryContext
{
    public DirectoryContext(DirectoryContextType contextType) { ContextType = contextType; }
    public DirectoryContext(DirectoryContextType contextType, string name) : this(contextType) { Name = name; }
    public DirectoryContext(DirectoryContextType contextType, string username, string password) : this(contextType) { UserName = username; Password = password; }
    public DirectoryContext(DirectoryContextType contextType, string name, string username, string password) : this(contextType, username, password) { Name = name; }

    public DirectoryContextType ContextType { get; }
    public string Name { get; }
    internal string UserName { get; }
    internal string Password { get; }

    internal DirectoryEntry Entry(string server, string dn) => new("LDAP://" + server + "/" + dn.Replace("/", "\\/"), UserName, Password, AuthenticationTypes.Secure);
    internal PropertyCollection RootDse(string server) => Entry(server, "rootDSE").Properties;
}

public abstract class ActiveDirectoryPartition : IDisposable
{
    public string Name { get; protected set; }
    public abstract DirectoryEntry GetDirectoryEntry();
    public void Dispose() { }
}

public class Domain : ActiveDirectoryPartition
{
    private readonly DirectoryContext context;
    private readonly string server;
    private readonly string dn;

    internal Domain(DirectoryContext context, string server, string dn)
    {
        this.context = context;
        this.server = server;
        this.dn = dn;
        Name = DnsName(dn);
    }

    /// <summary>
    /// The context type is ignored and the name is always used as the server to ask; the real
    /// GetDomain, given a Domain context, locates a domain controller of that domain.
    /// </summary>
    public static Domain GetDomain(DirectoryContext context) =>
        new(context, context.Name, (string)context.RootDse(context.Name)["defaultNamingContext"].Value);

    public Forest Forest => new(context, server);

    public override DirectoryEntry GetDirectoryEntry() => context.Entry(server, dn);

    /// <summary>
    /// This gives back the host of the server the domain was read from, where the real method asks
    /// the DC locator for any controller of the domain.
    /// </summary>
    public DomainController FindDomainController() => new((string)context.RootDse(server)["dnsHostName"].Value);

    public IEnumerable<DomainController> DomainControllers
    {
        get
        {
            using var searcher = new DirectorySearcher(GetDirectoryEntry(), "(&(objectCategory=computer)(userAccountControl:1.2.840.113556.1.4.803:=8192))");
            searcher.PropertiesToLoad.Add("dNSHostName");
            return searcher.FindAll().Cast<SearchResult>().Select(r => new DomainController((string)r.Properties["dNSHostName"][0])).ToList();
        }
    }

    /// <summary>DC=adfr,DC=test gives adfr.test.</summary>
    internal static string DnsName(string dn) => string.Join(".", dn.Split(',').Select(p => p.Substring(p.IndexOf('=') + 1)));
}

public class Forest
{
    private readonly DirectoryContext context;
    private readonly string server;
    private readonly PropertyCollection rootDse;

    internal Forest(DirectoryContext context, string server)
    {
        this.context = context;
        this.server = server;
        rootDse = context.RootDse(server);
        Name = Domain.DnsName((string)rootDse["rootDomainNamingContext"].Value);
        ForestMode = (ForestMode)Convert.ToInt32(rootDse["forestFunctionality"].Value);
    }

    public static Forest GetForest(DirectoryContext context) => new(context, context.Name);

    public string Name { get; }
    public ForestMode ForestMode { get; }

    /// <summary>The domains of the forest's crossRef objects; this server serves its own domain.</summary>
    public IEnumerable<Domain> Domains
    {
        get
        {
            string ownDomain = (string)rootDse["defaultNamingContext"].Value;
            using var partitions = context.Entry(server, "CN=Partitions," + rootDse["configurationNamingContext"].Value);
            using var searcher = new DirectorySearcher(partitions, "(&(objectClass=crossRef)(systemFlags:1.2.840.113556.1.4.803:=2))");
            searcher.PropertiesToLoad.AddRange(new[] { "nCName", "dnsRoot" });
            return searcher.FindAll().Cast<SearchResult>().Select(r => (nc: (string)r.Properties["nCName"][0], dns: (string)r.Properties["dnsRoot"][0]))
                .Select(d => new Domain(context, d.nc == ownDomain ? server : d.dns, d.nc)).ToList();
        }
    }

    public GlobalCatalog FindGlobalCatalog()
    {
        // Only the server asked is checked; the real method searches the whole forest and throws
        // ActiveDirectoryObjectNotFoundException when none is found.
        if (!"TRUE".Equals(Convert.ToString(rootDse["isGlobalCatalogReady"].Value), StringComparison.OrdinalIgnoreCase))
            throw new InvalidOperationException("No global catalog found in forest " + Name);
        return new GlobalCatalog((string)rootDse["dnsHostName"].Value);
    }
}

public class DomainController
{
    internal DomainController(string name) { Name = name; }
    public string Name { get; }
}

public class GlobalCatalog : DomainController
{
    internal GlobalCatalog(string name) : base(name) { }
}
