/*
 * Static helpers for an Active Directory reporting layer. They probe a server's LDAP port over
 * TCP, run a paged directory search that reduces each result to cn, distinguishedname and
 * description, resolve SIDs, and parse distinguished-name strings. FindObjects gets its search
 * root from Connection.GetRootEntry and disposes it. GetPrimaryGroup and GetSidFromDN search under
 * a caller-supplied entry, or under the default domain when that entry is null. The DN helpers all
 * split through GetParts, so escaped commas stay inside one component, and the only state kept
 * between calls is the primary-group cache the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;
using System.Net.Sockets;

namespace ADFastReporterLib
{
    public class ADHelper
    {
        /// <summary>
        /// Returns whether a TCP connection to the LDAP port (389) opens within about five seconds.
        /// The connect is started asynchronously and the loop polls Connected until the deadline,
        /// so the thread keeps spinning for the full five seconds when no connection is made. Any
        /// exception thrown while starting or closing the client is logged and reported as false.
        /// </summary>
        public static bool IsServerReachable(string server)
        {
            int timeout = 5;
            try
            {
                TcpClient tc = new TcpClient();
                DateTime start = DateTime.Now;
                tc.BeginConnect(server, Convert.ToInt32(Connection.LDAP_PORT), null, null);
                while ((DateTime.Now - start).TotalSeconds < timeout)
                {
                    if (tc.Connected) 
                        break;
                }
            
                // Read before Close releases the client, so the result reflects the probe itself.
                bool isConnect = tc.Connected;
            
                tc.Close();
            
                return isConnect;
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "ADHelper - is server reachable.");
                return false;
            }
        }

        /// <summary>
        /// Runs SearchFilter from the domain root and returns one map per result, keyed by that
        /// result's ADsPath. Each map always holds the keys cn, distinguishedname and description.
        /// An absent attribute becomes an empty string, and only the first value of a multi-valued
        /// attribute is kept. Setting PageSize makes the searcher page through results, so sets
        /// larger than one server response are still returned whole.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> FindObjects(Connection connection, string SearchFilter)
        {
            Dictionary<string, Dictionary<string, string>> ObjectForest = new Dictionary<string, Dictionary<string, string>>();
            using (DirectoryEntry entry = connection.GetRootEntry())
            using (DirectorySearcher searcher = new DirectorySearcher(entry))
            {
                searcher.PageSize = 1000;
                searcher.Filter = SearchFilter;
                searcher.PropertiesToLoad.AddRange(new string[] { "cn", "distinguishedname", "description"});
                using (var sr = searcher.FindAll())
                {
                    foreach (SearchResult result in sr)
                    {
                        Dictionary<string, string> ObjectInfo = new Dictionary<string, string>();
                        if (result.Properties.Contains("cn"))
                            ObjectInfo.Add("cn", Convert.ToString(result.Properties["cn"][0]));
                        else
                            ObjectInfo.Add("cn", String.Empty);

                        if (result.Properties.Contains("distinguishedname"))
                            ObjectInfo.Add("distinguishedname", Convert.ToString(result.Properties["distinguishedname"][0]));
                        else
                            ObjectInfo.Add("distinguishedname", String.Empty);


                        if (result.Properties.Contains("description"))
                            ObjectInfo.Add("description", Convert.ToString(result.Properties["description"][0]));
                        else
                            ObjectInfo.Add("description", String.Empty);

                        ObjectForest.Add(result.Path, ObjectInfo);
                    }
                }
                return ObjectForest;
            }
        }

        /// <summary>
        /// Resolves a primary group RID to that group's distinguished name. The group's SID is the
        /// object's SID with its last four bytes, the RID, replaced by primaryGroupID. It is
        /// written as backslash-hex escapes so it can match the binary objectSID in the filter.
        /// Results are cached by RID alone, so one cache must only serve objects from a single
        /// domain. Any failure is rethrown wrapped in a new Exception.
        /// </summary>
        public static string GetPrimaryGroup(int primaryGroupID, byte[] objectSid, DirectoryEntry aDomainEntry, Dictionary<int, string> PrimaryGroupCache)
        {
            // Kept because the loop below shifts primaryGroupID down to zero before the cache
            // insert needs it.
            int origID = primaryGroupID;

            try
            {
                if (!PrimaryGroupCache.ContainsKey(primaryGroupID))
                {
                    StringBuilder GroupSIDBuilder = new StringBuilder();

                    // Copies every byte except the trailing four-byte RID, each as a backslash
                    // plus two lowercase hex digits.
                    for (uint i = 0; i < (objectSid.Length - 4); i++)
                    {
                        GroupSIDBuilder.AppendFormat("\\{0:x2}", objectSid[i]);
                    }

                    // Appends the new RID lowest byte first, matching the little-endian layout of
                    // SID subauthorities; 513 (0x201) becomes \01\02\00\00.
                    for (uint i = 0; i < 4; i++)
                    {
                        GroupSIDBuilder.AppendFormat("\\{0:x2}", (primaryGroupID & 0xFF));
                        primaryGroupID = primaryGroupID >> 8;
                    }

                    DirectorySearcher groupSearch = new DirectorySearcher();
                    if (aDomainEntry != null)
                        groupSearch.SearchRoot = aDomainEntry;

                    groupSearch.Filter = String.Concat("(&(objectCategory=Group)(objectSID=", GroupSIDBuilder.ToString(), "))");
                    groupSearch.PropertiesToLoad.Add("distinguishedName");

                    // FindOne returns null when no group matches, and the exception that follows
                    // is caught and wrapped below.
                    string gname = groupSearch.FindOne().Properties["distinguishedName"][0].ToString();
                    PrimaryGroupCache.Add(origID, gname);
                    return gname;
                }
                else
                {
                    return PrimaryGroupCache[primaryGroupID];
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Unexpected error while searching for Primary group.", ex);
            }
        }

        /// <summary>
        /// Finds the object whose distinguishedName equals dnString and returns only the last
        /// dash-separated part of its SID string, the RID; S-1-5-21-a-b-c-1105 yields "1105". The
        /// DN is hex-escaped first so its commas, equals signs and backslashes match literally
        /// rather than being read as filter syntax. Failures, including no match, are logged and
        /// rethrown.
        /// </summary>
        public static string GetSidFromDN(string dnString, DirectoryEntry aDomainEntry)
        {
            try
            {
                DirectorySearcher search = new DirectorySearcher();

                if (aDomainEntry != null)
                {
                    search.SearchRoot = aDomainEntry;
                }

                search.Filter = "(distinguishedName=" + FixLdapSpecialChars(dnString) + ")";
                search.PropertiesToLoad.Add("objectSID");

                // The binary objectSid value is parsed from offset 0 into its S-1-... string form.
                SecurityIdentifier sid = new SecurityIdentifier((byte[])(search.FindOne().Properties["objectSid"][0]), 0);

                string[] Temp = sid.ToString().Split('-');
                return Temp[Temp.Length - 1];
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Unexpected error while gettting SID from DN.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Looks only at the DN's second component, the immediate parent, and returns its value
        /// without the attribute type. For CN=Bob,OU=Sales,DC=corp,DC=local this gives Sales. When
        /// the parent is not an OU, or the DN has a single component, the result is empty.
        /// </summary>
        public static string GetParentOU(string DN)
        {
            if (String.IsNullOrEmpty(DN))
                return String.Empty;

            List<string> Parts = GetParts(DN);
            if (Parts.Count > 1)
            {
                if (Parts[1].StartsWith("OU="))
                    return Parts[1].Remove(0, (Parts[1].IndexOf('=') + 1));
            }
            return String.Empty;
        }

        /// <summary>
        /// Counterpart of GetParentOU for CN parents: CN=Bob,CN=Users,DC=corp,DC=local gives Users,
        /// while an OU or DC parent gives an empty string.
        /// </summary>
        public static string GetParentContainer(string DN)
        {
            if (String.IsNullOrEmpty(DN))
                return String.Empty;

            List<string> Parts = GetParts(DN);
            if (Parts.Count > 1)
            {
                if (!Parts[1].StartsWith("OU=") && Parts[1].StartsWith("CN="))
                    return Parts[1].Remove(0, (Parts[1].IndexOf('=') + 1));
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the parent's value whatever its type, so an object directly under DC=corp yields
        /// corp. Escapes such as \, are left in place because GetParts does not unescape.
        /// </summary>
        public static string GetParentName(string DN)
        {
            if (String.IsNullOrEmpty(DN))
                return String.Empty;

            List<string> Parts = GetParts(DN);
            if (Parts.Count > 1)
            {
                return Parts[1].Remove(0, (Parts[1].IndexOf('=') + 1));
            }
            return String.Empty;
        }

        /// <summary>
        /// Formats a DN for display. Format 2, the default, returns the first component's value.
        /// Format 3 adds the remaining path and a DNS-style domain. Any other format returns the DN
        /// unchanged. For CN=Bob,OU=Sales,OU=East,DC=corp,DC=local, format 3 gives Bob
        /// [Sales/East/corp.local]: the non-DC parts each take a trailing slash, and the DC parts
        /// are joined with dots.
        /// </summary>
        public static string ProcessDN(string DN, int DNFormat = 2)
        {
            if (String.IsNullOrEmpty(DN))
                return String.Empty;

            string result = DN;
            if (DNFormat == 2 || DNFormat == 3)
            {
                try
                {
                    List<string> Parts = GetParts(DN);

                    string name = Parts[0].Remove(0, (Parts[0].IndexOf('=') + 1));
                    result = name;

                    if (DNFormat == 3)
                    {
                        string path = "";
                        string domain = "";

                        for (int i = 1; i < Parts.Count; i++)
                        {
                            if (Parts[i].StartsWith("DC="))
                            {
                                domain += ((Parts[i].Remove(0, 3)) + ".");
                            }
                            else
                            {
                                path += ((Parts[i].Remove(0, (Parts[i].IndexOf('=') + 1))) + "/");
                            }
                        }

                        // Drops the trailing dot. With no DC part the string is empty, so Remove
                        // throws and the catch returns the bare name.
                        domain = domain.Remove(domain.Length - 1);

                        result = name + " [" + path + domain + "]";
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteLog("Error parsing DN " + DN, e);
                    // result holds the bare name if it was parsed before the failure, otherwise
                    // the original DN.
                    return result;
                }
            }

            return result;
        }

        //splits dn into parts separated by ','
        private static List<string> GetParts(string dn)
        {
            // A comma preceded by a backslash is escaped and stays inside its component. The
            // appended comma flushes the last component, so CN=Smith\, John,DC=corp splits into
            // CN=Smith\, John and DC=corp. Spaces after a separator are kept.
            List<string> result = new List<string>();
            int start = 0;

            dn += ",";
            for (int i = 0; i < dn.Length; i++)
            {
                if (dn[i] == ',')
                {
                    if (dn[i - 1] != '\\')//check that is not an escape char ',
                    {
                        result.Add(dn.Substring(start, i - start));
                        start = i + 1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Escapes a value for an LDAP search filter by replacing each special character with a
        /// backslash and two hex digits, so a(b) becomes a\28b\29. Backslash is replaced first;
        /// replacing it later would double the backslashes that the other replacements insert.
        /// </summary>
        public static String FixLdapSpecialChars(String text)
        {
            return text.Replace("\\", "\\5C").Replace("(", "\\28").Replace(")", "\\29")
                .Replace("&", "\\26").Replace("|", "\\7C") 
                .Replace("=", "\\3D").Replace(">", "\\3E").Replace("<", "\\3C")
                .Replace("~", "\\7E").Replace("*", "\\2A").Replace("/", "\\2F")
                .Replace(",", "\\2C").Replace("+", "\\2B");
        }


        /// <summary>
        /// Removes DN-style single-character escapes such as \, or \+, turning Smith\, John into
        /// Smith, John. It does not undo FixLdapSpecialChars, whose output uses hex escapes like
        /// \2C. Doubled backslashes are collapsed before the other pairs are matched.
        /// </summary>
        public static String UnfixLdapSpecialChars(String text)
        {
            return text.Replace("\\\\", "\\")
                .Replace("\\,", ",")
                .Replace("\\+", "+") 
                .Replace("\\\"", "\"") 
                .Replace("\\<", "<") 
                .Replace("\\>", ">") 
                .Replace("\\;", ";") 
                .Replace("\\=", "=") 
                .Replace("\\#", "#");
        }

        /// <summary>
        /// Extracts one property's value from a userParameters string by working on its UTF-16LE
        /// bytes, where character index n starts at byte 2n. The byte four bytes before the
        /// property name gives the value's length in bytes, so the name must start at character
        /// index 2 or later. Each UTF-16 unit after the name supplies two bytes, read as two
        /// characters forming a two-digit hex number that becomes one output byte. The output bytes
        /// are decoded as ASCII, and an absent name gives an empty string.
        /// </summary>
        public static string GetUserParamsValue(string UserParametersText, string PropertyName)
        {
		    byte[] UserParams = System.Text.Encoding.Unicode.GetBytes(UserParametersText);

		    int PropLocation = UserParametersText.IndexOf(PropertyName);
		    if (PropLocation >= 0)
            {
			    int UserParamStartPos = (PropLocation + PropertyName.Length) * 2;
			    ushort PropIndex = System.Convert.ToUInt16(UserParams[(( PropLocation * 2) - 4 )]);
			    //Have to drop all the special characters.
			    int j = 0;
			    // For an even length such as 10, the array holds 10 / 2 - 2 + 1 = 4 bytes. The
			    // loop below visits UserParamStartPos, +2, +4 and +6, filling exactly those four.
			    byte[] substr = new byte[((int)Math.Round((((decimal)PropIndex / 2) - 2),0) + 1 )];
                for (int i = UserParamStartPos; i <= (UserParamStartPos + (PropIndex - 3)); i += 2)
                {
                    // Convert.ToInt32 with base 16 throws a FormatException if the two characters
                    // are not hexadecimal digits.
                    int k = System.Convert.ToInt32((System.Convert.ToString(System.Convert.ToChar(UserParams[i])) + System.Convert.ToString(System.Convert.ToChar(UserParams[(i + 1)]))),16);
				    substr[j] = (byte)k;
				    j++;
                }
                string s = System.Text.Encoding.ASCII.GetString(substr);
                if (String.IsNullOrEmpty(s))
                    return String.Empty;
				return s;
            }
            else
            {
			    return String.Empty;
            }
        }
    }
}
