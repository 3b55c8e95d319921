using System;
using System.DirectoryServices;
using System.Security.Principal;
using System.Text;

namespace ADFastReporterLib
{
    public class SIDHelper
    {
        /// <summary>
        /// Looks the SID up as objectSid in the global catalog of dcName and returns the DN of the
        /// object found. Throws when nothing is found, so the caller can fall back to dn.
        /// </summary>
        public static string GetNameFromSID(SecurityIdentifier sid, string dcName, string dn)
        {
            byte[] sidBytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(sidBytes, 0);
            StringBuilder filter = new StringBuilder("(objectSid=");
            foreach (byte b in sidBytes)
                filter.Append("\\" + b.ToString("x2"));
            filter.Append(")");

            using (DirectoryEntry root = new DirectoryEntry("LDAP://" + dcName + ":" + Connection.GC_PORT))
            using (DirectorySearcher searcher = new DirectorySearcher(root, filter.ToString(), new string[] { "distinguishedName" }))
            {
                SearchResult result = searcher.FindOne();
                if (result == null)
                    throw new ApplicationException("No object with SID " + sid.Value + " found for " + dn);
                return Convert.ToString(result.Properties["distinguishedName"][0]);
            }
        }
    }
}
