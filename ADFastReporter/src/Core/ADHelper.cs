/*
 * Static helpers that read Active Directory through System.DirectoryServices and turn the results
 * into report text. The search methods bind either with the Connection's credentials or, when no
 * root is given, with the process's own identity. DNs are split in two ways: by the simple comma
 * splitter GetParts, or by the quote-aware DistinguishedName.Parse. Each helper then formats
 * parents, containers, paths or reversed OU chains from the pieces. When GetLastLogon and
 * GetBadPwdTime are called for the same ReportRecord with different controller names, they keep
 * the newest time seen so far in record.ExtraFieldItems. They also cache each controller's answer
 * under keys prefixed with that controller's name.
 */
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using ADFastReporter.Models;
using Microsoft.Extensions.Logging;
using System.Net.Sockets;

namespace ADFastReporter.Core;

public class ADHelper
{
    /// <summary>
    /// Probes TCP port 389 on the server and returns true only if the connection completes within
    /// about five seconds. Any exception thrown while starting the connect, such as one for an
    /// unresolvable host, yields false.
    /// </summary>
    public static bool IsServerReachable(string server)
    {
        int timeout_seconds = 5;
        bool reachability;
        try
        {
            TcpClient tcpClient = new TcpClient();
            DateTime start = DateTime.Now;
            // BeginConnect returns at once. The loop below polls Connected without sleeping until
            // it turns true or the five seconds pass.
            tcpClient.BeginConnect(server, Convert.ToInt32("389"), null, null);

            while ((DateTime.Now - start).TotalSeconds < timeout_seconds)
            {
                if (tcpClient.Connected)
                {
                    break;
                }
            }

            // If the handshake has not finished when the window closes, Connected is still false,
            // so a slow but reachable server is reported as unreachable.
            reachability = tcpClient.Connected;
            tcpClient.Close();
        }
        catch (Exception)
        {
            reachability = false;
        }

        return reachability;
    }

    /// <summary>
    /// Runs SearchFilter over the connection's whole domain and returns one entry per hit, keyed by
    /// the result's ADsPath. Each entry holds cn, distinguishedname and description. A missing
    /// attribute becomes an empty string, and only the first value of a multi-valued attribute is
    /// kept.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> FindObjects(Connection connection, string SearchFilter)
    {
        Dictionary<string, Dictionary<string, string>> ResultDictionary = new();
        // The root entry of the domain resolved from the connection's context becomes the search
        // base. DirectorySearcher's default Subtree scope then covers every object beneath it.
        DirectoryEntry Entry = Domain.GetDomain(connection.GetContext()).GetDirectoryEntry();

        using (Entry)
        {
            using (DirectorySearcher searcher = new(Entry))
            {
                // A non-zero page size makes FindAll fetch results in pages. Without it, the
                // server's per-query size limit would cut the result set short.
                searcher.PageSize = 1000; ;
                searcher.Filter = SearchFilter;
                // Only these three attributes are requested, so the loop below can rely on nothing
                // else being present.
                searcher.PropertiesToLoad.AddRange(new string[] { "cn", "distinguishedname", "description" });

                // SearchResultCollection holds unmanaged resources, so it is disposed by the using
                // block.
                using (SearchResultCollection results = searcher.FindAll())
                {
                    foreach (SearchResult result in results)
                    {
                        Dictionary<string, string> atts = new();

                        if (result.Properties.Contains("cn"))
                            atts.Add("cn", Convert.ToString(result.Properties["cn"][0]));
                        else
                            atts.Add("cn", String.Empty);

                        if (result.Properties.Contains("distinguishedname"))
                            atts.Add("distinguishedname", Convert.ToString(result.Properties["distinguishedname"][0]));
                        else
                            atts.Add("distinguishedname", String.Empty);

                        if (result.Properties.Contains("description"))
                            atts.Add("description", Convert.ToString(result.Properties["description"][0]));
                        else
                            atts.Add("description", String.Empty);

                        // Dictionary.Add would throw if two results shared the same Path.
                        ResultDictionary.Add(result.Path, atts);
                    }
                    // Returning inside the nested using blocks still disposes results, searcher
                    // and Entry, in that order.
                    return ResultDictionary;
                }
            }
        }
    }

    /// <summary>
    /// Gets Primary Group of an object by its primaryGroupID and objectSid
    /// </summary>
    /// <param name="primaryGroupID"></param>
    /// <param name="objectSid"></param>
    /// <param name="aDomainEntry">If filled, is used as root for the DirectorySearcher of Primary Group. If null, the root of the DirectorySearcher is the current user's domain</param>
    /// <returns></returns>
    public static string GetPrimaryGroup(int primaryGroupID, byte[] objectSid, DirectoryEntry aDomainEntry, Dictionary<int, string> PrimaryGroupCache)
    {
        // Every failure is rethrown as one generic Exception that keeps the cause as
        // InnerException. This includes the null reference raised when no group matches.
        try
        {
            // The cache is supplied by the caller and keyed by the RID alone. Every object looked
            // up with the same cache is therefore treated as belonging to one domain.
            if (!PrimaryGroupCache.ContainsKey(primaryGroupID))
            {
                // primaryGroupID is shifted down to zero below, so the original value is saved
                // here for the cache key.
                int PrimaryGroupIDKey = primaryGroupID;

                // Builds the SID in LDAP binary filter syntax, writing each byte as a backslash
                // followed by two hex digits.
                System.Text.StringBuilder groupSID = new();

                // Get primary group SID.

                // Replace the last bytes of the objectSid with the primary
                // group RID.

                // Copy the domain identifier part.
                for (uint i = 0; i < objectSid.Length - 4; i++)
                {
                    // The last four bytes of a SID are its final sub-authority, the object's own
                    // RID. Only the bytes before them, the domain part, are copied, so the group's
                    // SID shares the user's domain prefix.
                    groupSID.AppendFormat("\\{0:x2}", objectSid[i]);
                }

                // Concatenate the group RID in reverse.
                for (uint i = 0; i < 4; i++)
                {
                    // The RID is written least-significant byte first to match SID byte order. For
                    // example, 513 (0x201) is emitted as \01\02\00\00.
                    groupSID.AppendFormat("\\{0:x2}", primaryGroupID & 0xff);
                    primaryGroupID >>= 8;
                }

                // Connect to domain.
                DirectorySearcher ds = new();
                // With no root set, the new DirectorySearcher searches the default domain of the
                // current credentials.
                if (aDomainEntry != null)
                {
                    ds.SearchRoot = aDomainEntry;
                }

                // Search for group.
                ds.Filter = "(&(objectCategory=Group)(objectSID=" +
                    groupSID.ToString() + "))";
                ds.PropertiesToLoad.Add("distinguishedName");

                // FindOne returns null when nothing matches. Reading Properties from that null
                // throws, and the catch below wraps the error.
                var distinguishedName = ds.FindOne().Properties["distinguishedName"][0].ToString();

                PrimaryGroupCache.Add(PrimaryGroupIDKey, distinguishedName);

                //return the group DN
                return distinguishedName;
            }
            else
            {
                // A cache hit returns without any directory call.
                return PrimaryGroupCache[primaryGroupID];
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Unexpected error while searching for Primary group.", ex);
        }
    }

    /// <summary>
    /// GetSidFromDN
    /// </summary>
    /// <param name="dnString"></param>
    /// <param name="aDomainEntry">If filled, is used as root for the DirectorySearcher of Primary Group. If null, the root of the DirectorySearcher is the current user's domain</param>
    public static string GetSidFromDN(string dnString, DirectoryEntry aDomainEntry)
    {
        // Finds the object with this DN and returns only its RID as a decimal string, not the full
        // SID.
        try
        {
            DirectorySearcher ds = new();
            if (aDomainEntry != null)
            {
                ds.SearchRoot = aDomainEntry;
            }

            // The DN is escaped first so that the commas, parentheses and equals signs inside it
            // don't break the filter syntax.
            ds.Filter = "(distinguishedName=" +
                FixLdapSpecialChars(dnString) + ")";
            ds.PropertiesToLoad.Add("objectSID");

            // If no object matches, FindOne returns null and this line throws; the catch passes
            // the exception on.
            byte[] sid = (byte[])ds.FindOne().Properties["objectSid"][0];

            // Returns only the last sub-authority of the SID, which is the RID. For example,
            // S-1-5-21-1-2-3-1104 gives "1104".
            return BitConverter.ToUInt32(sid, sid.Length - 4).ToString();

        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Gets the parent organizational unit of the DN
    /// </summary>
    /// <param name="DN"></param>
    public static string GetParentOU(string DN)
    {
        // Returns an empty string for a null or empty DN.
        if (string.IsNullOrEmpty(DN))
        {
            return string.Empty;
        }

        var dnParts = GetParts(DN);

        // Only the component right after the leaf RDN is checked. For "CN=Ann,OU=Sales,DC=corp"
        // this gives "Sales". An object that sits directly in a CN= container, or a parent written
        // in lowercase "ou=", yields an empty string because StartsWith is case-sensitive.
        if ((dnParts.Count > 1) && dnParts[1].StartsWith("OU="))
        {
            // Drops everything up to and including the first '=', leaving the RDN value with any
            // escapes still in place.
            return dnParts[1].Remove(0, dnParts[1].IndexOf('=') + 1);
        }
        else
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Gets the parent container of the DN
    /// </summary>
    /// <param name="DN"></param>
    [Obsolete]
    public static string GetParentContainer(string DN)
    {
        if (string.IsNullOrEmpty(DN))
        {
            return string.Empty;
        }

        var dnParts = GetParts(DN);

        // Returns the parent only when it is a CN= container. For example,
        // "CN=Ann,CN=Users,DC=corp" gives "Users".
        if ((dnParts.Count > 1) && !dnParts[1].StartsWith("OU=") && dnParts[1].StartsWith("CN="))
        {
            return dnParts[1].Remove(0, dnParts[1].IndexOf('=') + 1);
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the parent name of the DN
    /// </summary>
    /// <param name="DN"></param>
    public static string GetParentName(string DN)
    {
        if (string.IsNullOrEmpty(DN))
        {
            return string.Empty;
        }

        var dnParts = GetParts(DN);

        // Returns the immediate parent's value whatever its attribute type. For example,
        // "CN=Ann,DC=corp" gives "corp".
        if (dnParts.Count > 1)
        {
            return dnParts[1].Remove(0, dnParts[1].IndexOf('=') + 1);
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Only DN_DISPLAY touches the directory: it binds to the object on the given controller and
    /// replaces the DN with the object's displayName, or failing that its name. Every other format
    /// goes straight to the string-only overload.
    /// </summary>
    public static string ProcessDN(string DN, Connection connection, string domainControllerName, DNDisplayFormat DNFormat = DNDisplayFormat.DN_CN)
    {
        //ignore other values if we have only raw dn
        if (DNFormat == DNDisplayFormat.DN_DISPLAY)
        {
            string dnDisplayName = DN;

            try
            {
                // Slashes in the DN are escaped because "/" separates the server from the DN in an
                // LDAP path. Null credentials make the bind use the current user.
                DirectoryEntry Entry = new DirectoryEntry(
                    $"LDAP://{domainControllerName}/{DN.Replace("/", @"\/")}",
                    connection.UseCurrentUser ? null : connection.Username,
                    connection.UseCurrentUser ? null : connection.Password,
                    AuthenticationTypes.Secure
                );

                // The entry binds lazily when Properties is first read. A failed bind or a missing
                // object throws here, and the empty catch keeps the raw DN as the result.
                if (Entry.Properties.Contains("displayName"))
                {
                    dnDisplayName = Convert.ToString(Entry.Properties["displayName"].Value);
                }
                else if (Entry.Properties.Contains("name"))
                {
                    dnDisplayName = Convert.ToString(Entry.Properties["name"].Value);
                }
            }
            catch (Exception) { }

            // The string-only overload changes only DN_CN and DN_CN_CONT, so for DN_DISPLAY the
            // display name is returned as it is, or an empty string if it is empty.
            return ProcessDN(dnDisplayName, DNFormat);
        }
        else
        {
            return ProcessDN(DN, DNFormat);
        }
    }

    public static string ProcessDN(string DN, DNDisplayFormat DNFormat = DNDisplayFormat.DN_CN)
    {
        if (string.IsNullOrEmpty(DN))
        {
            return string.Empty;
        }

        var proccessedDN = DN;

        // DN_CN keeps just the leaf value, and DN_CN_CONT appends the container path to it. Any
        // other format returns the DN unchanged.
        if ((DNFormat == DNDisplayFormat.DN_CN) || (DNFormat == DNDisplayFormat.DN_CN_CONT))
        {
            try
            {
                var dnParts = GetParts(DN);
                // Despite its name, ou holds the leaf RDN value, for example "Ann" from
                // "CN=Ann,...".
                string ou = dnParts[0].Remove(0, dnParts[0].IndexOf('=') + 1);
                proccessedDN = ou;

                if (DNFormat == DNDisplayFormat.DN_CN_CONT)
                {
                    string parent = "";
                    string domain = "";
                    // Example: "CN=Ann,OU=Sales,OU=Eu,DC=corp,DC=local" gives parent "Sales/Eu/"
                    // in child-to-root order and domain "corp.local". The result is "Ann
                    // [Sales/Eu/corp.local]".
                    for (int i = 1; i < dnParts.Count; i++)
                    {
                        if (dnParts[i].StartsWith("DC="))
                        {
                            // Only an uppercase "DC=" matches. A lowercase "dc=" part goes into
                            // the parent path instead.
                            domain += dnParts[i].Remove(0, 3) + ".";
                        }
                        else
                        {
                            parent += dnParts[i].Remove(0, dnParts[i].IndexOf('=') + 1) + "/";
                        }
                    }
                    // When the DN has no DC= part, domain is empty and Remove(-1) throws. The
                    // catch then returns the leaf value on its own.
                    domain = domain.Remove(domain.Length - 1);

                    proccessedDN = ou + " [" + parent + domain + "]";
                }
            }
            catch (Exception)
            {
                return proccessedDN;
            }
        }

        return proccessedDN;
    }

    /// <summary>
    /// Splits a DN at every comma that is not preceded by a backslash, keeping each "attr=value"
    /// piece with its escapes. For example, "CN=Doe\, Ann,OU=X" gives "CN=Doe\, Ann" and "OU=X". A
    /// space after a comma stays at the start of the next piece.
    /// </summary>
    private static List<string> GetParts(string dn)
    {
        List<string> list = new List<string>();
        int startIndex = 0;
        // Appending a comma lets the final piece be emitted by the same rule inside the loop.
        dn += ",";
        for (int i = 0; i < dn.Length; i++)
        {
            if (dn[i] == ',' && dn[i - 1] != '\\')
            {
                list.Add(dn.Substring(startIndex, i - startIndex));
                startIndex = i + 1;
            }
        }
        return list;
    }

    public class DistinguishedName
    {
        /// <summary>
        /// One RDN of a parsed DN: its attribute name, its value as written, and its zero-based
        /// position.
        /// </summary>
        public struct Part
        {
            public Part(string name, string value, int index = -1) : this()
            {
                Name = name;
                Value = value;
                Index = index;
            }

            public string Name { get; private set; }

            public string Value { get; private set; }

            public int Index { get; private set; }

            /// <summary>
            /// Compares attribute names case-insensitively, so "cn" matches "CN".
            /// </summary>
            public bool IsNamed(string name)
            {
                return string.Equals(name, this.Name, System.StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Lazily yields the RDNs of a DN, honoring backslash escapes and double-quoted values.
        /// Names must fit in 50 characters and values in 200, or the fixed buffers throw
        /// IndexOutOfRangeException. Because the final block always yields, an empty string
        /// produces one part with an empty name and value.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Part> Parse(string dn)
        {
            int pos = 0;
            int namePos = 0;
            int valuePos = 0;
            int index = -1;
            bool inNamePart = true;
            bool inQuote = false;
            var namePart = new char[50];
            var valuePart = new char[200];

            while (pos < dn.Length)
            {
                switch (dn[pos++])
                {
                    // Outside quotes, a backslash and the character after it are copied together,
                    // so the escape stays in the value text.
                    case '\\' when !inQuote:
                        valuePart[valuePos++] = '\\';
                        valuePart[valuePos++] = dn[pos++];
                        break;

                    // An '=' outside quotes ends the name. The sign itself is not stored.
                    case '=' when !inQuote:
                        {
                            inNamePart = false;
                            inQuote = false;
                        }
                        break;

                    // A comma outside quotes closes the current part and yields it. Indices count
                    // up from 0.
                    case ',' when !inQuote:
                        {
                            inNamePart = true;
                            var name = new string(namePart, 0, namePos);
                            var value = new string(valuePart, 0, valuePos);
                            yield return new Part(name, value, ++index);
                            inQuote = false;
                            namePos = valuePos = 0;
                        }
                        break;

                    // Quote characters only toggle quoting and are never stored. For example,
                    // CN="a,b" gives the value a,b as one part.
                    case '"' when !inNamePart:
                        {
                            inQuote = !inQuote;
                        }
                        break;

                    default:
                        {
                            // Whitespace before a name is skipped, so the " OU" in "CN=a, OU=b" is
                            // read as "OU".
                            if (inNamePart && namePos == 0 && char.IsWhiteSpace(dn[pos - 1]))
                            {
                                continue;
                            }

                            if (inNamePart) namePart[namePos++] = dn[pos - 1];
                            else valuePart[valuePos++] = dn[pos - 1];
                        }
                        break;
                }
            }

            {
                // Whatever remains in the buffers after the last character becomes the final part.
                var name = new string(namePart, 0, namePos);
                var value = new string(valuePart, 0, valuePos);
                yield return new Part(name, value, ++index);
            }
        }
    }

    /// <summary>
    /// Escapes special LDAP chars of a string
    /// </summary>
    /// <param name="text"></param>
    public static string FixLdapSpecialChars(string text)
    {
        //the order is important
        return text.Replace("\\", "\\5C").
            Replace("(", "\\28").
            Replace(")", "\\29").
            Replace("&", "\\26").
            Replace("|", "\\7C").
            Replace("=", "\\3D").
            Replace(">", "\\3E").
            Replace("<", "\\3C").
            Replace("~", "\\7E").
            Replace("*", "\\2A").
            Replace("/", "\\2F").
            Replace(",", "\\2C").
            Replace("+", "\\2B");
    }

    /// <summary>
    /// Unescapes special LDAP chars of a string
    /// </summary>
    /// <param name="text"></param>
    public static string UnfixLdapSpecialChars(string text)
    {
        //the order is important
        return text.Replace(@"\\", "\\").
            Replace(@"\,", ",")
            .Replace(@"\+", "+")
            .Replace("\\\"", "\"")
            .Replace(@"\<", "<")
            .Replace(@"\>", ">")
            .Replace(@"\;", ";")
            .Replace(@"\=", "=")
            .Replace(@"\#", "#");
    }

    /// <summary>
    /// Looks up PropertyName in a userParameters string and decodes the hex-digit text after it
    /// into ASCII. Returns an empty string if the name is not present.
    /// </summary>
    public static string GetUserParamsValue(string UserParametersText, string PropertyName)
    {
        //byte array of Hex values of chars of UserParametrs field
        byte[] hexValues = System.Text.Encoding.Unicode.GetBytes(UserParametersText);

        // Only the first occurrence of the name is used.
        int indexOfPtEquals = UserParametersText.IndexOf(PropertyName);

        //there is no UserParametrs found
        if (indexOfPtEquals < 0)
        {
            return string.Empty;
        }

        //*2 is because Encoding.Unicode.GetBytes returns Hex values for both hi and low parts of unicode chars
        //therefore we need to multiply the indexes in the size of our destination byte array
        int index_pt_key_start = (indexOfPtEquals + PropertyName.Length) * 2;
        // The length is read from the low byte of the UTF-16 unit two characters before the name.
        // A name that starts within the first two characters makes the index negative and throws.
        ushort chars_count = System.Convert.ToUInt16(hexValues[(indexOfPtEquals * 2) - 4]);
        int buffIndex = 0;
        //we need to change /2 size of our dst buffer since we need chars not hex values 4 8
        byte[] charsHex = new byte[(int)(Math.Round(chars_count / 2.0) - 1) - 1 + 1];

        //we are reading chars_count/2 characters because hi and low parts of each symbol are stored in the hex values
        for (int j = index_pt_key_start; j <= index_pt_key_start + (chars_count - 3); j = j + 2)
        {
            // Reads the low and high bytes of one UTF-16 unit as two ASCII hex digits forming one
            // output byte. For example, bytes '4' and '1' give 0x41. Any non-hex byte makes
            // Convert.ToInt32 throw FormatException.
            int b = Convert.ToInt32(Convert.ToString(Convert.ToChar(hexValues[j])) + Convert.ToString(Convert.ToChar(hexValues[j + 1])), 16);
            charsHex[buffIndex] = (byte)b;
            buffIndex++;
        }

        //we decode only non unicode symbols
        string decodedText = System.Text.Encoding.ASCII.GetString(charsHex);

        if (string.IsNullOrEmpty(decodedText))
        {
            return string.Empty;
        }

        return decodedText;
    }

    /// <summary>
    ///  get fully parsed domain name (from DC=domain,DC=name) and all parent-parent comtainers
    /// </summary>
    /// <param name="DN"></param>
    /// <returns></returns>
    public static string GetFullParentContainer(string DN)
    {
        // Drops the leaf and returns the other values in child-first order joined by "/", with the
        // DC values joined by "." at the end. For example,
        // "CN=Ann,OU=Sales,OU=Eu,DC=corp,DC=local" gives "Sales/Eu/corp.local". Values keep any
        // escapes that Parse left in them.
        if (string.IsNullOrEmpty(DN))
        {
            return string.Empty;
        }

        var dnParts = DistinguishedName.Parse(DN);
        var reversedParts = new List<string>();

        int i = 0;

        var domainParts = new List<string>();

        foreach (var part in dnParts)
        {
            if (i > 0) //we drop the cn=...
            {
                // The name comparison is case-sensitive, so a "dc=" part goes into the path rather
                // than the domain.
                if (part.Name == "DC")
                {
                    domainParts.Add(part.Value);
                }
                else
                {
                    reversedParts.Add(part.Value);
                }
            }

            i++;
        }

        if (domainParts.Count > 0)
        {
            reversedParts.Add(string.Join(".", domainParts));
        }

        return string.Join("/", reversedParts);
    }

    /// <summary>
    /// Keeps only the parts after the leaf that are neither DC nor CN, reverses them to root-first
    /// order, and joins them with backslashes. For example, "CN=Ann,OU=Sales,OU=Eu,DC=corp" gives
    /// "Eu\Sales", while "CN=Ann,CN=Users,DC=corp" gives an empty string.
    /// </summary>
    public static string GetReverseOU(string DN)
    {
        if (string.IsNullOrEmpty(DN))
        {
            return string.Empty;
        }

        var dnParts = DistinguishedName.Parse(DN);
        var reversedParts = new List<string>();

        int i = 0;

        foreach (var part in dnParts)
        {
            if ((i > 0) && (part.Name.ToUpper() != "DC") && (part.Name.ToUpper() != "CN"))//we drop the cn=... and dc=local
            {
                reversedParts.Add(part.Value);
            }

            i++;
        }

        reversedParts.Reverse();

        return string.Join(@"\", reversedParts);
    }

    /// <summary>
    /// Returns true only when the caller asked for deleted objects and the result carries a true
    /// isdeleted value. When includeDeletedObjects is false, a tombstone still returns false.
    /// </summary>
    public static bool IsDeleted(bool includeDeletedObjects, SearchResult searchResult)
    {
        if (includeDeletedObjects && searchResult.Properties.Contains("isdeleted")
            && (searchResult.Properties["isdeleted"].Count > 0)
            && Convert.ToBoolean(searchResult.Properties["isdeleted"][0]))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the newest logon-related time for this record across all controllers processed so
    /// far, as a DateTime, or string.Empty when none is known. It merges this controller's
    /// lastlogon and lastlogontimestamp, pwdlastset for non-computer accounts, and the record's
    /// running "lastlogon" value.
    /// </summary>
    public static object GetLastLogon(SearchResult searchResult, ReportRecord record, string domainControllerName, ILogger<Generator>? _log = null)
    {
        //we already have lastlogon for this domain controller
        if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_lastlogon"))
        {
            // A repeat call for the same controller returns the cached answer. That cache is
            // written only when a real time was found, so a controller with no time is recomputed
            // on every call.
            return record.ExtraFieldItems[$"{domainControllerName}_lastlogon"];
        }

        //current DC lastlogon, lastlogontimestamp for this DC only
        DateTime lastLogon = GetDateTime(searchResult, "lastlogon");
        DateTime lastLogonTimeStamp = GetDateTime(searchResult, "lastlogontimestamp");

        //Lastlogon calculated from all DCs
        DateTime cachedLogon = DateTime.MinValue;

        // Returning here leaves ExtraFieldItems untouched.
        if (!searchResult.Properties.Contains("samaccounttype")) { return string.Empty; }

        //computer
        bool isComputerAccount = ((int)searchResult.Properties["samaccounttype"][0] == 0x30000001);

        object lastLogonObejct = null;

        if (record.ExtraFieldItems.ContainsKey("lastlogon"))
        {
            lastLogonObejct = record.ExtraFieldItems["lastlogon"];
            if (lastLogonObejct != null)
            {
                // This is the newest time left by earlier controllers for the same record. A
                // non-null value is assumed to be a DateTime.
                cachedLogon = (DateTime)lastLogonObejct;
            };
        }

        //if account is not a computer account, user could not been logged
        //on without knowing his password - count also pwdLastSet

        if (!isComputerAccount)
        {
            DateTime pwdLastSet = GetDateTime(searchResult, "pwdlastset");
            DateTime whenCreated = DateTime.MinValue;

            if (searchResult.Properties.Contains("whencreated"))
            {
                whenCreated = DateTime.SpecifyKind(
                    DateTime.Parse(Convert.ToString(searchResult.Properties["whencreated"][0]).Replace(".0Z", string.Empty)),
                    DateTimeKind.Utc
                ).ToLocalTime();
            }

            // pwdLastSet counts as a logon only when it differs from whenCreated at one-second
            // resolution. A password set in the same second the account was created is ignored. If
            // both values are missing, both are MinValue and also match.
            if (!whenCreated.ToString("yyyyMMddhhmmss").Equals(pwdLastSet.ToString("yyyyMMddhhmmss")))
            {
                if (lastLogon.CompareTo(pwdLastSet) < 0)
                {
                    lastLogon = pwdLastSet;
                }
            }
        }

        if (lastLogon.CompareTo(lastLogonTimeStamp) < 0)
        {
            lastLogon = lastLogonTimeStamp;
        }

        //singleAD whole-domain lastLogon time - has more value that current DC logon
        if (lastLogon.CompareTo(cachedLogon) <= 0)
        {
            lastLogon = cachedLogon;

            //if we have not found valid latest value for this DC, we clear the flag
            if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_lastlogonDC"))
            {
                record.ExtraFieldItems[$"{domainControllerName}_lastlogonDC"] = string.Empty;
            }
            else
            {
                record.ExtraFieldItems.Add($"{domainControllerName}_lastlogonDC", string.Empty);
            }
        }
        else
        {
            //mark this DC as having valid (last found) latest value of lastLogon
            if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_lastlogonDC"))
            {
                record.ExtraFieldItems[$"{domainControllerName}_lastlogonDC"] = domainControllerName;
            }
            else
            {
                record.ExtraFieldItems.Add($"{domainControllerName}_lastlogonDC", domainControllerName);
            }
        }

        //if final decision on time
        if (lastLogon != DateTime.MinValue)
        {
            //update the DC time - for other usage in this call (another BrowseByDistinguishedName)
            if (record.ExtraFieldItems.ContainsKey($"lastlogon"))
            {
                record.ExtraFieldItems[$"lastlogon"] = lastLogon;
            }
            else
            {
                record.ExtraFieldItems.Add($"lastlogon", lastLogon);
            }

            if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_lastlogon"))
            {
                record.ExtraFieldItems[$"{domainControllerName}_lastlogon"] = lastLogon;//cache for this domain controller in this GetLastLogon call
            }
            else
            {
                record.ExtraFieldItems.Add($"{domainControllerName}_lastlogon", lastLogon);//cache for this domain controller in this GetLastLogon call
            }

            return lastLogon;
        }
        else
        {
            //cache for all DC in this report processing - lastlogon time
            if (record.ExtraFieldItems.ContainsKey($"lastlogon"))
            {
                // This branch is reached only if the cached value was also MinValue. Writing
                // MinValue just makes sure the key exists.
                record.ExtraFieldItems[$"lastlogon"] = DateTime.MinValue;
            }
            else
            {
                record.ExtraFieldItems.Add($"lastlogon", DateTime.MinValue);
            }

            //cache for all DC in this report processing - latest logon DC is
            if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_lastlogonDC"))
            {
                record.ExtraFieldItems[$"{domainControllerName}_lastlogonDC"] = string.Empty;
            }
            else
            {
                record.ExtraFieldItems.Add($"{domainControllerName}_lastlogonDC", string.Empty);
            }
        }

        // Callers therefore receive either a boxed DateTime or an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Reads an Int64 FILETIME attribute (100-nanosecond units since 1601 UTC) and returns it as
    /// local time. A missing value, zero, or a value above DateTime.MaxValue.Ticks gives MinValue,
    /// which also excludes long.MaxValue.
    /// </summary>
    private static DateTime GetDateTime(SearchResult searchResult, string fieldName)
    {
        DateTime lastlogonTime = DateTime.MinValue;

        if (searchResult.Properties.Contains(fieldName) && (searchResult.Properties[fieldName].Count > 0))
        {
            long lastLogon = (long)searchResult.Properties[fieldName][0];

            if ((lastLogon != 0) && (lastLogon <= DateTime.MaxValue.Ticks))
            {
                lastlogonTime = DateTime.FromFileTimeUtc(lastLogon).ToLocalTime();
            }
        }

        return lastlogonTime;
    }

    /// <summary>
    /// Works like GetLastLogon for badpasswordtime. It keeps the newest time across controllers in
    /// "badpasswordtime" and caches this controller's answer under its own key. When this
    /// controller's time is strictly newer, its badpwdcount replaces the record's "badpwdcount", so
    /// the count follows the controller that saw the latest failure.
    /// </summary>
    public static object GetBadPwdTime(SearchResult searchResult, ReportRecord record, string domainControllerName)
    {
        //we already have badPwdTime for this domain controller
        if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_badpasswordtime"))
        {
            return record.ExtraFieldItems[$"{domainControllerName}_badpasswordtime"];
        }

        DateTime badPasswordTime = GetDateTimeAD(searchResult, "badpasswordtime");

        //singleAD whole-domain badPasswordTime time - has more value that current DC value
        DateTime cachedBadPwdTime = DateTime.MinValue;

        object cachedBadPwdTimeObject = null;

        if (record.ExtraFieldItems.ContainsKey("badpasswordtime"))
        {
            cachedBadPwdTimeObject = record.ExtraFieldItems["badpasswordtime"];
            if (cachedBadPwdTimeObject != null)
            {
                cachedBadPwdTime = (DateTime)cachedBadPwdTimeObject;
            };
        }

        // A tie or an older time keeps the cached value and leaves "badpwdcount" unchanged.
        if (badPasswordTime.CompareTo(cachedBadPwdTime) <= 0)
        {
            badPasswordTime = cachedBadPwdTime;
        }
        else
        {
            int badPwdCount = 0;

            if (searchResult.Properties.Contains("badpwdcount"))
            {
                // badpwdcount is assumed to be a boxed int, and a missing attribute counts as
                // zero.
                badPwdCount = (int)searchResult.Properties["badpwdcount"][0];
            }

            if (record.ExtraFieldItems.ContainsKey($"badpwdcount"))
            {
                record.ExtraFieldItems[$"badpwdcount"] = badPwdCount;
            }
            else
            {
                record.ExtraFieldItems.Add($"badpwdcount", badPwdCount);
            }
        }

        //if final decision on time
        if (badPasswordTime != DateTime.MinValue)
        {
            //update the DC time - for other usage in this call (another BrowseByDistinguishedName)
            if (record.ExtraFieldItems.ContainsKey($"badpasswordtime"))
            {
                record.ExtraFieldItems[$"badpasswordtime"] = badPasswordTime;
            }
            else
            {
                record.ExtraFieldItems.Add($"badpasswordtime", badPasswordTime);
            }

            if (record.ExtraFieldItems.ContainsKey($"{domainControllerName}_badpasswordtime"))
            {
                record.ExtraFieldItems[$"{domainControllerName}_badpasswordtime"] = badPasswordTime;//cache for this domain controller in this GetBadPwdTime call
            }
            else
            {
                record.ExtraFieldItems.Add($"{domainControllerName}_badpasswordtime", badPasswordTime);//cache for this domain controller in this GetBadPwdTime call
            }

            return badPasswordTime;
        }

        // Returns an empty string when no controller has produced a time.
        return string.Empty;

    }

    /// <summary>
    /// Like GetDateTime, but rejects zero, negative values and long.MaxValue instead of applying an
    /// upper tick bound.
    /// </summary>
    private static DateTime GetDateTimeAD(SearchResult searchResult, string fieldName)
    {
        DateTime badPasswordTime = DateTime.MinValue;

        if (searchResult.Properties.Contains(fieldName) && (searchResult.Properties[fieldName].Count > 0))
        {
            long badPassTime = (long)searchResult.Properties[fieldName][0];
            if ((badPassTime > 0) && (!badPassTime.Equals(long.MaxValue)))
            {
                return DateTime.FromFileTimeUtc(badPassTime).ToLocalTime();
            }
        }

        return badPasswordTime;
    }

}
