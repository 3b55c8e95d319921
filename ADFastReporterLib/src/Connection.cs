/*
 * Holds one saved directory connection profile and turns it into System.DirectoryServices objects.
 * The flags UseCurrentUser and UseCurrentDomain choose between the running account and the stored
 * Username/Password, and between the current domain and the configured Server. GetContext,
 * GetForestContext and GetRootEntry all follow that choice. The password is kept encrypted through
 * Crypto when SavePass is set, so SavePass must be known before Password is assigned.
 * TestConnection forces an LDAP bind to check credentials, with a second path for runtimes that
 * lack the native ADSI object.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Runtime.InteropServices;

namespace ADFastReporterLib
{
    public class Connection
    {
        /// <summary>
        /// String constants; ADHelper.IsServerReachable converts LDAP_PORT to an int for its TCP
        /// probe.
        /// </summary>
        public const string LDAP_PORT = "389";
        public const string GC_PORT = "3268";

        public string _GUID { get; private set; }
        public string Name { get; private set; }
        public string Server { get; private set; }
        public bool UseCurrentUser { get; private set; }
        public string Username { get; set; }

        /// <summary>
        /// Holds the password in stored form: ciphertext when SavePass is true, plain text
        /// otherwise.
        /// </summary>
        private string pass;
        /// <summary>
        /// Reads and writes plain text, encrypting on set and decrypting on get only while SavePass
        /// is true.
        /// </summary>
        public string Password 
        {
            get
            {
                if (SavePass)
                {
                    return Crypto.Decrypt(pass);
                }
                return pass;
            }
            set
            {
                if (SavePass)
                {
                    pass = Crypto.Encrypt(value);
                }
                else 
                {
                    pass = value;
                }
            }
        }

        /// <summary>
        /// Raw access to the stored form with no conversion, for loading a value that is already in
        /// stored form.
        /// </summary>
        public string PasswordCrypted 
        {
            get { return this.pass; }
            set { this.pass = value; }
        }

        public bool SavePass { get; private set; }
        public bool UseAsDefault { get; set; }
        public bool UseCurrentDomain { get; set; }
        public string Container { get; set; }
        public string DomainControllers { get; set; }

        public Connection(string guid, string name, string domainName, bool useCurrentUser, string username, string pass, bool savePass, bool defaultCon, bool useCurrDomain, string container, string domainControllers)
        {
            _GUID = guid;
            Name = name;
            Server = domainName;
            UseCurrentUser = useCurrentUser;
            Username = username;
            // SavePass is set before Password so the setter knows whether to encrypt the incoming
            // plain text.
            SavePass = savePass;
            Password = pass;
            UseAsDefault = defaultCon;
            UseCurrentDomain = useCurrDomain;
            Container = container;
            DomainControllers = domainControllers;
        }

        /// <summary>
        /// Builds a profile from loosely typed values. Each optional value is copied only when
        /// DBHelper.CheckNotNull accepts it; otherwise the property keeps its default, null or
        /// false. The password goes through PasswordCrypted, so it is taken as already stored and
        /// is not encrypted again.
        /// </summary>
        public Connection(object guid, object name, object domainName, object useCurrentUser, object username, object pass, object savePass, bool defaultCon, object useCurrDomain, object container, object domainControllers)
        {
            _GUID = (string)guid;
            Name = (string)name;
            if (DBHelper.CheckNotNull(domainName)) { Server = (string)domainName; };
            if (DBHelper.CheckNotNull(useCurrentUser)) { UseCurrentUser = Convert.ToBoolean(useCurrentUser); };
            if (DBHelper.CheckNotNull(username)) { Username = (string)username; };
            if (DBHelper.CheckNotNull(savePass)) { SavePass = Convert.ToBoolean(savePass); };
            if (DBHelper.CheckNotNull(pass)) { PasswordCrypted = (string)pass; };
            UseAsDefault = defaultCon;
            if (DBHelper.CheckNotNull(useCurrDomain)) { UseCurrentDomain = Convert.ToBoolean(useCurrDomain); };
            if (DBHelper.CheckNotNull(container)) { Container = (string)container; };
            if (DBHelper.CheckNotNull(domainControllers)) { DomainControllers = (string)domainControllers; };
        }

        /// <summary>
        /// Splits the comma-separated list without trimming, so "dc1, dc2" yields "dc1" and " dc2".
        /// Null or empty gives an empty array.
        /// </summary>
        public String[] GetDomainControllers()
        {
            if (!String.IsNullOrEmpty(DomainControllers))
                return DomainControllers.Split(',');            
            else
                return new String[0];           
        }

        /// <summary>
        /// Tests the stored Username, the decrypted Password and Server through TestConnection,
        /// logging any error text it returns. UseCurrentUser and UseCurrentDomain are not consulted
        /// here.
        /// </summary>
        public bool CheckConnection()
        {
            string errors = "";
            bool result = TestConnection(Username, Password, Server, out errors);
            if (!String.IsNullOrEmpty(errors))
                Logger.WriteLog("CheckConnection failed with error - " + errors);
            return result;
        }

        public override string ToString()
        {
            return Name;
        }

        public DirectoryContext GetContext()
        {
            if (UseCurrentUser || UseCurrentDomain)
            {
                if (!UseCurrentDomain && UseCurrentUser)
                {
                    IPAddress tempAddress;
                    if (IPAddress.TryParse(Server, out tempAddress))
                        return new DirectoryContext(DirectoryContextType.DirectoryServer, Server);
                    else
                        return new DirectoryContext(DirectoryContextType.Domain, Server);
                }
                if (UseCurrentDomain && !UseCurrentUser)
                {
                    return new DirectoryContext(DirectoryContextType.Domain, Username, Password);
                }
                // UseCurrentDomain && UseCurrentUser
                return new DirectoryContext(DirectoryContextType.Domain);
            }
            else
            {
                IPAddress tempAddress;
                if (IPAddress.TryParse(Server, out tempAddress))
                    return new DirectoryContext(DirectoryContextType.DirectoryServer, Server, Username, Password);
                else
                    return new DirectoryContext(DirectoryContextType.Domain, Server, Username, Password);
            }
        }

        /// <summary>
        /// Follows the same flag combinations as GetContext but for a forest. forestName is used
        /// only when UseCurrentDomain is false, and it is never tested as an IP address.
        /// </summary>
        public DirectoryContext GetForestContext(string forestName)
        {
            if (UseCurrentUser || UseCurrentDomain)
            {
                if (!UseCurrentDomain && UseCurrentUser)
                {
                    return new DirectoryContext(DirectoryContextType.Forest, forestName);
                }
                if (UseCurrentDomain && !UseCurrentUser)
                {
                    return new DirectoryContext(DirectoryContextType.Forest, Username, Password);
                }
                // UseCurrentDomain && UseCurrentUser
                return new DirectoryContext(DirectoryContextType.Forest);
            }
            else
            {
                return new DirectoryContext(DirectoryContextType.Forest, forestName, Username, Password);
            }
        }

        /// <summary>
        /// The domain's root entry. Where System.DirectoryServices.ActiveDirectory is not
        /// implemented (Mono), the naming context the server's rootDSE names, on that server.
        /// </summary>
        public DirectoryEntry GetRootEntry()
        {
            // The Domain object is disposed, but the entry it returns goes to the caller, who must
            // dispose it, as ADHelper.FindObjects does.
            try
            {
                using (Domain domain = Domain.GetDomain(GetContext()))
                    return domain.GetDirectoryEntry();
            }
            catch (NotImplementedException)
            {
                // This path binds to Server even when UseCurrentDomain is set; a null user and
                // password make DirectoryEntry bind as the running account.
                string user = UseCurrentUser ? null : Username, pass = UseCurrentUser ? null : Password;
                using (DirectoryEntry rootDSE = new DirectoryEntry("LDAP://" + Server, user, pass))
                    return new DirectoryEntry("LDAP://" + Server + "/" + rootDSE.Properties["defaultNamingContext"].Value, user, pass);
            }
        }

        /// <summary>
        /// Reads msDS-Behavior-Version from the domain's directory entry. Returns true only when
        /// the value is above 2; a missing attribute or a value of 2 or less gives false.
        /// </summary>
        public bool IsForestMode2008()
        {
            bool result = false;

            using (Domain domain = Domain.GetDomain(GetContext()))
            using (DirectoryEntry rootDSE = domain.GetDirectoryEntry())
            {
                if (rootDSE.Properties.Contains("msDS-Behavior-Version"))
                {
                    if (Convert.ToInt32(rootDSE.Properties["msDS-Behavior-Version"].Value) > 2)
                        result = true;
                    else
                        result = false;
                }
            }

            return result;
        }

        public static bool TestConnection(string userName, string pass, string domain, out string errors)
        {
            const int ERROR_LOGON_FAILURE = unchecked((int)0x8007052e);

            errors = "";
            // Secure asks for an authenticated bind with the given credentials, and FastBind skips
            // the object-class lookup, so the bind itself is what gets tested.
            DirectoryEntry dom = new DirectoryEntry(string.Format("LDAP://{0}rootDSE",
                    (domain != null) && (domain.Length > 0) ? domain + "/" : string.Empty), userName, pass,
                    AuthenticationTypes.Secure | AuthenticationTypes.FastBind);

            using (dom)
            {                
                try
                {
                    //Bind to the native AdsObject to force authentication.            
                    object adsObj = dom.NativeObject;

                    return true;
                }
                catch (COMException ex)
                {
                    // Failed to bind for whatever reason
                    if (ex.ErrorCode != ERROR_LOGON_FAILURE)
                    {
                        errors = "Unexpected error occurred: " + ex.Message;
                    }
                    else
                    {
                        errors = "Logon failed. Check your credentials.";
                    }
                    return false;
                }
                catch (NotImplementedException)
                {
                    // Mono has no NativeObject, and reads its rootDSE from a path without a DN:
                    // reading that forces the bind instead.
                    try
                    {
                        using (DirectoryEntry root = new DirectoryEntry("LDAP://" + domain, userName, pass))
                            root.RefreshCache();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        errors = "Unexpected error occurred: " + ex.Message;
                        return false;
                    }
                }
            }
        }        
    }
}
