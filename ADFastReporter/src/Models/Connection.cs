/*
 * Holds a saved directory connection and turns its settings into DirectoryContext objects for
 * System.DirectoryServices calls. The flags UseCurrentUser and UseCurrentDomain choose among four
 * context forms. Server is sent as a directory server when it parses as an IP address, and as a
 * domain name otherwise. GetContext and GetForestContext take the password from Password,
 * GetContextForUnsaved takes it from the caller, and IsForestMode2008 binds through GetContext.
 * TestConnection stands apart: it binds rootDSE with the given credentials and reports a failure
 * as text.
 */
using Meziantou.Framework.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Net;
using System.Runtime.InteropServices;

namespace ADFastReporter.Models;

/// <summary>
/// A saved directory connection (table Connections). The password is not stored in the
/// database: it comes from CmdPassword (the -p option or a password typed in a dialog) or, on
/// Windows, from the credential store target "ADFastReporterConnection:&lt;Id&gt;".
/// </summary>
public class Connection
{
    public int Id { get; set; }
    [Required]
    public string Name { get; set; }
    [Required]
    public string Server { get; set; } = "";
    public bool UseCurrentUser { get; set; }
    public bool UseCurrentDomain { get; set; }
    [Required]
    public string Username { get; set; } = "";
    public bool SavePass { get; set; }
    public bool UseAsDefault { get; set; }
    public string? Container { get; set; }
    /// <summary>
    /// Defaults to Subtree, which covers the base object and every level below it.
    /// </summary>
    public SearchScope SearchLevel { get; set; } = SearchScope.Subtree;
    public ICollection<DomainControllerItem> DomainControllers { get; set; } = new List<DomainControllerItem>();

    /// <summary>
    /// Kept in memory only; a non-empty value takes priority over the credential store in Password.
    /// </summary>
    [NotMapped]
    public string CmdPassword { get; set; }

    [NotMapped]
    public string Password
    {
        get
        {
            if (!string.IsNullOrEmpty(CmdPassword))
                return CmdPassword;
            // Outside Windows with no CmdPassword there is no password source, so null is
            // returned; a missing stored credential also gives null.
            if (OperatingSystem.IsWindows())
                return CredentialManager.ReadCredential("ADFastReporterConnection:" + Id)?.Password;
            return null;
        }
    }

    public override string ToString()
    {
        return Name;
    }

    public DirectoryContext GetContext()
    {
        return GetContextForUnsaved(Password);
    }

    /// <summary>
    /// The context for a connection whose password is not saved yet.
    /// </summary>
    public DirectoryContext GetContextForUnsaved(string password)
    {
        // UseCurrentUser alone uses the process's own credentials against Server. UseCurrentDomain
        // alone passes Username and password but no Server. Both together pass neither.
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
                return new DirectoryContext(DirectoryContextType.Domain, Username, password);
            }
            // UseCurrentDomain && UseCurrentUser
            return new DirectoryContext(DirectoryContextType.Domain);
        }
        else
        {
            // The same IP test as above, this time with the stored Username and the given
            // password.
            IPAddress tempAddress;
            if (IPAddress.TryParse(Server, out tempAddress))
                return new DirectoryContext(DirectoryContextType.DirectoryServer, Server, Username, password);
            else
                return new DirectoryContext(DirectoryContextType.Domain, Server, Username, password);
        }
    }

    /// <summary>
    /// Follows the flag branches of GetContextForUnsaved to build a Forest context, reading the
    /// password through Password where one is passed.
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

    public bool IsForestMode2008()
    {
        bool result = false;

        // Binds through GetContext, so a failed bind throws out of this method rather than
        // yielding false.
        using (Domain domain = Domain.GetDomain(GetContext()))
        using (DirectoryEntry rootDSE = domain.GetDirectoryEntry())
        {
            // A missing attribute leaves the result false; otherwise any value above 2 gives true,
            // so 3 yields true and 2 yields false.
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
        DirectoryEntry dom = new DirectoryEntry(string.Format("LDAP://{0}rootDSE",
                (domain != null) && (domain.Length > 0) ? domain + "/" : string.Empty), userName, pass,
                AuthenticationTypes.Secure | AuthenticationTypes.FastBind);

        using (dom)
        {
            // Reading NativeObject forces the bind. A COMException returns false with errors set;
            // other exception types are not caught here.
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
                    // Only ERROR_LOGON_FAILURE is reported as bad credentials; any other COM error
                    // reports its own message.
                    errors = "Unexpected error occurred: " + ex.Message;
                }
                else
                {
                    errors = "Logon failed. Check your credentials.";
                }
                return false;
            }
        }
    }
}
