// A stand-in for System.DirectoryServices off Windows, where the real assembly throws
// PlatformNotSupportedException. Written from the project's calls: it holds only the types and members
// the project uses, and does real LDAP through System.DirectoryServices.Protocols (OpenLDAP's libldap).
// Paths are LDAP://server[:port]/DN (3268 = global catalog); a user name means a simple bind with it
// (DOMAIN\user or user@realm), no user name a Negotiate (Kerberos) bind as the current user; a path
// without a server goes to libldap's default host. Values come back typed by the attribute's syntax in
// the server's schema, as a DirectorySearcher gives them on Windows.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using P = System.DirectoryServices.Protocols;

namespace System.DirectoryServices;

[Flags]
public enum AuthenticationTypes { Secure = 1, FastBind = 32, ServerBind = 512 }

public enum SearchScope { Base = 0, OneLevel = 1, Subtree = 2 }

/// <summary>The callers compare the access mask as a number.</summary>
public enum ActiveDirectoryRights { }

public class DirectoryEntry : IDisposable
{
    private P.LdapConnection connection;
    private PropertyCollection properties;

    public DirectoryEntry() { }
    public DirectoryEntry(string path) { Path = path; }
    public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType) : this(path) { Username = username; Password = password; AuthenticationType = authenticationType; }

    public string Path { get; set; } = "";
    public string Username { get; set; }
    public string Password { get; set; }
    public AuthenticationTypes AuthenticationType { get; set; } = AuthenticationTypes.Secure;

    /// <summary>Binds, as ADSI does when the native object is asked for.</summary>
    public object NativeObject => Connection;

    /// <summary>
    /// Values are read once and can't be changed or written back, unlike the real DirectoryEntry,
    /// whose properties can be set and saved with CommitChanges.
    /// </summary>
    public PropertyCollection Properties => properties ??= new PropertyCollection(Ldap.Search(this, DN, "(objectClass=*)", P.SearchScope.Base, null).Single().Properties);

    /// <summary>The most specific objectClass.</summary>
    public string SchemaClassName => (string)Properties["objectClass"][Properties["objectClass"].Count - 1];

    public IEnumerable<DirectoryEntry> Children =>
        Ldap.Search(this, DN, "(objectClass=*)", P.SearchScope.OneLevel, new[] { "distinguishedName" }).Select(r => r.GetDirectoryEntry()).ToList();

    public ActiveDirectorySecurity ObjectSecurity
    {
        get
        {
            var request = new P.SearchRequest(DN, "(objectClass=*)", P.SearchScope.Base, "nTSecurityDescriptor");
            // Only the DACL is requested, where the real ObjectSecurity also loads the owner and
            // group by default.
            request.Controls.Add(new P.SecurityDescriptorFlagControl(P.SecurityMasks.Dacl));
            var attribute = Ldap.Send(() => (P.SearchResponse)Connection.SendRequest(request)).Entries[0].Attributes["nTSecurityDescriptor"];
            return attribute == null ? null : new ActiveDirectorySecurity((byte[])attribute.GetValues(typeof(byte[]))[0]);
        }
    }

    internal string Server => Ldap.ParsePath(Path).server;
    /// <summary>No DN means the domain's own (defaultNamingContext), as on Windows.</summary>
    internal string DN => Ldap.ParsePath(Path).dn
        ?? (string)new DirectoryEntry(Path.TrimEnd('/') + "/rootDSE", Username, Password, AuthenticationType).Properties["defaultNamingContext"].Value;
    /// <summary>
    /// AuthenticationType is not passed on, so FastBind and ServerBind change nothing here; the
    /// bind depends only on whether a user name is set.
    /// </summary>
    internal P.LdapConnection Connection => connection ??= Ldap.Connect(Server, Username, Password);

    public void Dispose() { connection?.Dispose(); connection = null; }
}

public class PropertyCollection
{
    private readonly ResultPropertyCollection values;
    internal PropertyCollection(ResultPropertyCollection values) { this.values = values; }

    public PropertyValueCollection this[string propertyName] => new(values[propertyName].Values);
    public bool Contains(string propertyName) => values.Contains(propertyName);
}

public class PropertyValueCollection : IEnumerable
{
    private readonly List<object> values;
    internal PropertyValueCollection(List<object> values) { this.values = values; }

    public object Value => values.Count == 0 ? null : values.Count == 1 ? values[0] : values.ToArray();
    public object this[int index] => values[index];
    internal int Count => values.Count;
    public IEnumerator GetEnumerator() => values.GetEnumerator();
}

public class DirectorySearcher : IDisposable
{
    public DirectorySearcher() { }
    public DirectorySearcher(DirectoryEntry searchRoot) { SearchRoot = searchRoot; }
    public DirectorySearcher(DirectoryEntry searchRoot, string filter) : this(searchRoot) { Filter = filter; }
    public DirectorySearcher(DirectoryEntry searchRoot, string filter, string[] propertiesToLoad, SearchScope scope) : this(searchRoot, filter)
    {
        if (propertiesToLoad != null) PropertiesToLoad.AddRange(propertiesToLoad);
        SearchScope = scope;
    }

    public DirectoryEntry SearchRoot { get; set; }
    public string Filter { get; set; } = "(objectClass=*)";
    public StringCollection PropertiesToLoad { get; } = new();
    public SearchScope SearchScope { get; set; } = SearchScope.Subtree;
    public int PageSize { get; set; }
    /// <summary>
    /// CacheResults is stored but never read; FindAll always returns a fresh list.
    /// </summary>
    public bool CacheResults { get; set; } = true;
    /// <summary>Also finds deleted objects (the show-deleted control).</summary>
    public bool Tombstone { get; set; }

    public SearchResultCollection FindAll()
    {
        var root = SearchRoot ?? new DirectoryEntry();
        return new(Ldap.Search(root, root.DN, Filter, (P.SearchScope)SearchScope,
            PropertiesToLoad.Count == 0 ? null : PropertiesToLoad.Cast<string>().ToArray(), PageSize, Tombstone));
    }

    public SearchResult FindOne() => FindAll().Cast<SearchResult>().FirstOrDefault();

    public void Dispose() { }
}

public class SearchResultCollection : IEnumerable, IDisposable
{
    private readonly List<SearchResult> results;
    internal SearchResultCollection(List<SearchResult> results) { this.results = results; }

    public int Count => results.Count;
    public IEnumerator GetEnumerator() => results.GetEnumerator();
    public void Dispose() { }
}

public class SearchResult
{
    private readonly DirectoryEntry root;

    internal SearchResult(DirectoryEntry root, string path, ResultPropertyCollection properties)
    {
        this.root = root;
        Path = path;
        Properties = properties;
    }

    public string Path { get; }
    public ResultPropertyCollection Properties { get; }
    public DirectoryEntry GetDirectoryEntry() => new(Path, root.Username, root.Password, root.AuthenticationType);
}

public class ResultPropertyCollection
{
    private readonly Dictionary<string, ResultPropertyValueCollection> values = new(StringComparer.OrdinalIgnoreCase);

    internal void Add(string name, List<object> list) => values[name] = new ResultPropertyValueCollection(list);

    public ResultPropertyValueCollection this[string name] => values.TryGetValue(name, out var v) ? v : new ResultPropertyValueCollection(new List<object>());
    public bool Contains(string propertyName) => values.ContainsKey(propertyName);
}

public class ResultPropertyValueCollection : IEnumerable
{
    internal readonly List<object> Values;
    internal ResultPropertyValueCollection(List<object> values) { Values = values; }

    public object this[int index] => Values[index];
    public int Count => Values.Count;
    public bool Contains(object value) => Values.Contains(value);
    public IEnumerator GetEnumerator() => Values.GetEnumerator();
}

/// <summary>The DACL of an object's nTSecurityDescriptor.</summary>
public class ActiveDirectorySecurity
{
    private readonly byte[] descriptor;
    internal ActiveDirectorySecurity(byte[] descriptor) { this.descriptor = descriptor; }

    /// <summary>Access-allowed and access-denied ACEs (plain and object); targetType is not used.</summary>
    public IEnumerable<ActiveDirectoryAccessRule> GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType)
    {
        int dacl = BitConverter.ToInt32(descriptor, 16);
        if (dacl == 0) yield break;
        int count = BitConverter.ToUInt16(descriptor, dacl + 4);
        for (int i = 0, ace = dacl + 8; i < count; i++, ace += BitConverter.ToUInt16(descriptor, ace + 2))
        {
            byte type = descriptor[ace];
            bool inherited = (descriptor[ace + 1] & 0x10) != 0;
            if ((type == 0 || type == 1 || type == 5 || type == 6) && (inherited ? includeInherited : includeExplicit))
                yield return new ActiveDirectoryAccessRule((ActiveDirectoryRights)BitConverter.ToInt32(descriptor, ace + 4),
                    type == 1 || type == 6 ? AccessControlType.Deny : AccessControlType.Allow);
        }
    }
}

/// <summary>
/// A rule carries only the rights mask and allow or deny, with no trustee, object type or
/// inheritance flags as the real rule has.
/// </summary>
public class ActiveDirectoryAccessRule
{
    internal ActiveDirectoryAccessRule(ActiveDirectoryRights rights, AccessControlType type)
    {
        ActiveDirectoryRights = rights;
        AccessControlType = type;
    }

    public ActiveDirectoryRights ActiveDirectoryRights { get; }
    public AccessControlType AccessControlType { get; }
}

/// <summary>The LDAP work behind the public types.</summary>
internal static class Ldap
{
    private const int ERROR_LOGON_FAILURE = unchecked((int)0x8007052e);
    private const int E_FAIL = unchecked((int)0x80004005);

    // attribute name -> LDAP syntax OID, per server, read once from the server's subschema
    private static readonly ConcurrentDictionary<string, Dictionary<string, string>> syntaxes = new();

    /// <summary>LDAP://server[:port]/DN, LDAP://server/rootDSE or a serverless LDAP://DN; no DN gives null.</summary>
    internal static (string server, string dn) ParsePath(string path)
    {
        string rest = path ?? "";
        if (rest.Contains("://")) rest = rest.Substring(rest.IndexOf("://") + 3);
        int slash = rest.IndexOf('/');
        string first = slash < 0 ? rest : rest.Substring(0, slash);
        string server = null;
        if (!first.Contains('=') && !first.Equals("rootDSE", StringComparison.OrdinalIgnoreCase))
        {
            server = first.Length == 0 ? null : first;
            rest = slash < 0 ? "" : rest.Substring(slash + 1);
        }
        return (server, rest.Length == 0 ? null : rest.Equals("rootDSE", StringComparison.OrdinalIgnoreCase) ? "" : rest.Replace("\\/", "/"));
    }

    internal static P.LdapConnection Connect(string server, string username, string password)
    {
        int colon = server?.LastIndexOf(':') ?? -1;
        var identifier = colon < 0 ? new P.LdapDirectoryIdentifier(server) : new P.LdapDirectoryIdentifier(server.Substring(0, colon), int.Parse(server.Substring(colon + 1)));
        var connection = username == null
            ? new P.LdapConnection(identifier, null, P.AuthType.Negotiate)
            : new P.LdapConnection(identifier, new NetworkCredential(username, password), P.AuthType.Basic);
        connection.SessionOptions.ProtocolVersion = 3;
        // Referrals are not followed, while a real DirectorySearcher chases external referrals by
        // default.
        connection.SessionOptions.ReferralChasing = P.ReferralChasingOptions.None;
        Send(() => { connection.Bind(); return connection; });
        return connection;
    }

    /// <summary>Runs an LDAP call, turning its failures into the COM errors ADSI reports.</summary>
    internal static T Send<T>(Func<T> call)
    {
        try
        {
            return call();
        }
        catch (P.LdapException ex)
        {
            // Only invalid credentials (LDAP result 49) get their own code; every other LDAP
            // failure becomes E_FAIL, where ADSI reports a separate HRESULT for each LDAP result,
            // such as no such object.
            throw new COMException(ex.Message, ex.ErrorCode == 49 ? ERROR_LOGON_FAILURE : E_FAIL);
        }
        catch (P.DirectoryOperationException ex)
        {
            throw new COMException(ex.Message, E_FAIL);
        }
    }

    internal static List<SearchResult> Search(DirectoryEntry root, string baseDN, string filter, P.SearchScope scope, string[] attributes, int pageSize = 0, bool showDeleted = false)
    {
        var connection = root.Connection;
        var types = Syntaxes(root);
        // AD takes the range option (member;Range=0-999) in any case, Samba only in lower case
        var request = new P.SearchRequest(baseDN, filter, scope, attributes?.Select(a => Regex.Replace(a, ";range=", ";range=", RegexOptions.IgnoreCase)).ToArray());
        if (showDeleted) request.Controls.Add(new P.ShowDeletedControl());
        var paging = pageSize > 0 ? new P.PageResultRequestControl(pageSize) : null;
        if (paging != null) request.Controls.Add(paging);

        string prefix = "LDAP://" + (root.Server == null ? "" : root.Server + "/");
        var results = new List<SearchResult>();
        while (true)
        {
            var response = Send(() => (P.SearchResponse)connection.SendRequest(request));
            foreach (P.SearchResultEntry entry in response.Entries)
            {
                var properties = new ResultPropertyCollection();
                foreach (string name in entry.Attributes.AttributeNames)
                {
                    types.TryGetValue(name.Split(';')[0], out var syntax);
                    properties.Add(name, entry.Attributes[name].GetValues(typeof(byte[])).Select(v => Decode((byte[])v, syntax)).ToList());
                }
                results.Add(new SearchResult(root, prefix + entry.DistinguishedName.Replace("/", "\\/"), properties));
            }
            var page = response.Controls.OfType<P.PageResultResponseControl>().FirstOrDefault();
            if (paging == null || page == null || page.Cookie.Length == 0) return results;
            paging.Cookie = page.Cookie;
        }
    }

    private static object Decode(byte[] value, string syntax)
    {
        string text = Encoding.UTF8.GetString(value);
        switch (syntax)
        {
            case "1.3.6.1.4.1.1466.115.121.1.27": return int.Parse(text, CultureInfo.InvariantCulture);       // Integer
            case "1.2.840.113556.1.4.906": return long.Parse(text, CultureInfo.InvariantCulture);             // Large Integer
            case "1.3.6.1.4.1.1466.115.121.1.7": return text == "TRUE";                                      // Boolean
            case "1.3.6.1.4.1.1466.115.121.1.24":                                                            // Generalized Time
                return DateTime.ParseExact(text, new[] { "yyyyMMddHHmmss.f'Z'", "yyyyMMddHHmmss'Z'" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            case "1.3.6.1.4.1.1466.115.121.1.53": return DateTime.ParseExact(text, "yyMMddHHmmss'Z'", CultureInfo.InvariantCulture); // UTC Time
            case "1.3.6.1.4.1.1466.115.121.1.40":                                                            // Octet String
            case "1.2.840.113556.1.4.907": return value;                                                     // NT Security Descriptor
            default: return text;
        }
    }

    private static Dictionary<string, string> Syntaxes(DirectoryEntry root) => syntaxes.GetOrAdd(root.Server ?? "", _ =>
    {
        var connection = root.Connection;
        var rootDse = (P.SearchResponse)Send(() => connection.SendRequest(new P.SearchRequest("", "(objectClass=*)", P.SearchScope.Base, "subschemaSubentry")));
        string subschema = (string)rootDse.Entries[0].Attributes["subschemaSubentry"][0];
        var schema = (P.SearchResponse)Send(() => connection.SendRequest(new P.SearchRequest(subschema, "(objectClass=*)", P.SearchScope.Base, "attributeTypes")));
        var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (string definition in schema.Entries[0].Attributes["attributeTypes"].GetValues(typeof(string)))
        {
            var match = Regex.Match(definition, @"NAME '([^']+)'.*SYNTAX '([0-9.]+)'");
            if (match.Success) types[match.Groups[1].Value] = match.Groups[2].Value;
        }
        return types;
    });
}
