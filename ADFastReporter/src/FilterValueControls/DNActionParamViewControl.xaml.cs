/*
 * Finds one Active Directory object by part of its cn and keeps its name and distinguished name as
 * an action parameter. The find command sets the busy flag and runs FindMatchingADObjects on a
 * pool task through SearchAndAddMember. It then handles the list on the captured synchronization
 * context: one match is taken directly, several go to a selection dialog, and none produces an
 * error message. FindMatchingADObjects builds an LDAP filter from SelectedBaseType and FindName,
 * binds with the Connection's credentials and turns each hit into an ADObjectItem through
 * CreateADObject.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using ADFastReporter.Dialog;
using ADFastReporter.Models;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using ADFastReporter.Core;

namespace ADFastReporter.FilterValueControls;

public partial class DNActionParamViewModel(
    ILogger<DNActionParamViewModel> logger,
    IDialogFacade dialog)
    : ObservableObject
{
    private readonly ILogger<DNActionParamViewModel> _log = logger;
    private readonly IDialogFacade _dialog = dialog;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HaveInfoText))]
    private string infoText;

    /// <summary>
    /// Read on the background task for the domain context and, unless UseCurrentUser is set, for
    /// the bind user name and password, so it must be assigned before the find command runs.
    /// </summary>
    public Connection Connection { get; set; }

    /// <summary>
    /// Hidden rather than Collapsed, so the info area keeps its layout space while InfoText is null
    /// or empty.
    /// </summary>
    public Visibility HaveInfoText
    {
        get
        {
            if (String.IsNullOrEmpty(InfoText))
            {
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Visible;
            }
        }
    }

    [ObservableProperty]
    private string findName;

    [ObservableProperty]
    private string objectName;

    /// <summary>
    /// Copies the chosen cn back into the search text, so after a pick the box shows the full name
    /// rather than the typed fragment.
    /// </summary>
    partial void OnObjectNameChanged(string value)
    {
        FindName = value;
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HaveResults))]
    private string objectDN;

    /// <summary>
    /// Turns Visible once a DN is set; the NotifyPropertyChangedFor on objectDN raises the change
    /// for this property.
    /// </summary>
    public Visibility HaveResults
    {
        get
        {
            if (String.IsNullOrEmpty(ObjectDN))
            {
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Visible;
            }
        }
    }

    [ObservableProperty]
    private bool isSearching;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HaveError))]
    private string errorMessage;

    public Visibility HaveError
    {
        get
        {
            if (String.IsNullOrEmpty(ErrorMessage))
            {
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// By default only these four types are offered; the Special values handled in
    /// FindMatchingADObjects reach the search only if SelectedBaseType is set to them some other
    /// way.
    /// </summary>
    public List<BaseType> SearchBaseTypes { get; set; } = new List<BaseType> { BaseType.User, BaseType.Computer, BaseType.Group, BaseType.Contacts };

    [ObservableProperty]
    private BaseType selectedBaseType;

    [ObservableProperty]
    private bool allowSelectBaseType = true;

    /// <summary>
    /// owner serves only as the owner of the selection dialog; a value that is not a Window reaches
    /// the dialog as null.
    /// </summary>
    [RelayCommand]
    private void FindADObject(object owner)
    {
        this.IsSearching = true;
        // Clearing the error first hides the message from any previous search.
        this.ErrorMessage = null;
        // The search runs on a pool task, and the continuation is scheduled with
        // FromCurrentSynchronizationContext, so the dialog and property updates happen on the
        // thread that invoked the command.
        Task.Factory.StartNew(() =>
        {
            try
            {
                return SearchAndAddMember(owner);
            }
            finally
            {
                // The finally resets the busy flag even if the search throws, before the
                // continuation starts.
                this.IsSearching = false;
            }
        }).ContinueWith(t =>
        {
            try
            {
                _log.LogDebug("Process matchedobjects");
                // Reading Result rethrows a faulted task's exception as AggregateException, which
                // the catch below turns into the generic message.
                List<ADObjectItem> matchedObjects = t.Result;
                // Null comes only from SearchAndAddMember's catch path, which has already set
                // ErrorMessage, so nothing more is shown.
                if (matchedObjects == null)
                {
                    return;
                }
                if (matchedObjects.Count > 0)
                {
                    if (matchedObjects.Count == 1)
                    {
                        _log.LogDebug("Found one object - " + matchedObjects[0].DistinguishedName);

                        this.ObjectName = matchedObjects[0].Name;

                        this.ObjectDN = matchedObjects[0].DistinguishedName;

                    }
                    else
                    {
                        foreach (var matchedObject in matchedObjects)
                        {
                            _log.LogDebug("Found multiple objects - " + matchedObject.DistinguishedName);
                        }

                        // For example, 'smith' matching both 'John Smith' and 'Smithers' opens the
                        // dialog; any result other than Save keeps the previous name and DN.
                        var result = _dialog.ShowSelectGroupDialog(owner as Window, matchedObjects);
                        if (result.DialogResult == DialogResult.Save)
                        {
                            _log.LogDebug("Selected one object - " + result.ObjectName);
                            // if only one AD object is selected from the filtered results
                            ObjectName = result.ObjectName;
                            ObjectDN = result.ObjectDN;
                        }
                    }
                }
                else
                {
                    _log.LogDebug("No Objects Found!");
                    // FindName is still the typed text here, because ObjectName was not changed.
                    ErrorMessage = "Can not find any object that starts with '" + FindName + "'!";
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex, "Failed to process matchedobjects");
                ErrorMessage = "Unexpected error";
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Returns the list, or null when the search threw; in that case the exception text goes to
    /// ErrorMessage instead of faulting the task.
    /// </summary>
    private List<ADObjectItem> SearchAndAddMember(object owner)
    {
        List<ADObjectItem> matchedObjects = null;
        try
        {
            // No interaction with the form inside this function
            matchedObjects = this.FindMatchingADObjects();

            return matchedObjects;
        }
        catch (Exception exc)
        {
            _log.LogError(exc, "Failed to find AD object.");
            ErrorMessage = "Error: " + exc.Message;
        }

        return matchedObjects;
    }


    private List<ADObjectItem> FindMatchingADObjects()
    {
        List<ADObjectItem> objects = new List<ADObjectItem>();
        // The typed text passes through FixLdapSpecialChars before it is placed in the filter.
        string filterValue = ADHelper.FixLdapSpecialChars(this.FindName);

        // The domain for the Connection's context is resolved only to get its path; the search
        // binds through adRoofDSE with its own credentials.
        using (DirectoryEntry domainEntry = ((ActiveDirectoryPartition)Domain.GetDomain(Connection.GetContext())).GetDirectoryEntry())
        using (DirectoryEntry adRoofDSE = new DirectoryEntry())
        {
            adRoofDSE.AuthenticationType = AuthenticationTypes.Secure;
            // With UseCurrentUser, a null user name and password make the Secure bind use the
            // current Windows identity.
            adRoofDSE.Username = this.Connection.UseCurrentUser ? null : this.Connection.Username;
            adRoofDSE.Password = this.Connection.UseCurrentUser ? null : this.Connection.Password;
            adRoofDSE.Path = domainEntry.Path;

            // Retreive only these attributes (use the AD attribute names) to save bandwidth.
            using (DirectorySearcher adSearcher = new DirectorySearcher(adRoofDSE))
            {
                // A non-zero PageSize makes FindAll page through the results, so large domains are
                // not cut off at the server's size limit.
                adSearcher.PageSize = 1000;
                adSearcher.PropertiesToLoad.AddRange(new[] { "cn", "distinguishedName", "description" });
                // Types without a branch below keep this filter and match every object class.
                string typeSearchFilter = "(objectClass=*)";
                if (this.SelectedBaseType == BaseType.User)
                {
                    typeSearchFilter = "(sAMAccountType=805306368)";
                }
                else if (this.SelectedBaseType == BaseType.Computer)
                {
                    typeSearchFilter = "(objectCategory=computer)";
                }
                else if (this.SelectedBaseType == BaseType.Group)
                {
                    typeSearchFilter = "(objectCategory=group)";
                }
                else if (this.SelectedBaseType == BaseType.Contacts)
                {
                    typeSearchFilter = "(objectClass=contact)";
                }
                else if (this.SelectedBaseType == BaseType.Special1)
                {
                    // Special1 and Special4 use the same filter.
                    typeSearchFilter = "(|(objectClass=user)(objectClass=contact)(objectClass=group))";
                }
                else if (this.SelectedBaseType == BaseType.Special2)
                {
                    // search for groups only
                    typeSearchFilter = "(objectClass=group)";
                }
                else if (this.SelectedBaseType == BaseType.Special3)
                {
                    typeSearchFilter = "(|(objectClass=user)(objectClass=contact)(objectClass=group)(objectClass=computer))";
                }
                else if (this.SelectedBaseType == BaseType.Special4)
                {
                    typeSearchFilter = "(|(objectClass=user)(objectClass=contact)(objectClass=group))";
                }
                else if (this.SelectedBaseType == BaseType.Special5)
                {
                    // directory service (all mail recipients but no public folders or invisible entries)
                    typeSearchFilter = "(&(|(objectClass=user)(objectClass=contact)(objectClass=group))(proxyAddresses=*)(!showInAdvancedViewOnly=TRUE))";
                }
                // search parts of the name too
                adSearcher.Filter = string.Format("(&" + typeSearchFilter + "(cn=*{0}*))", filterValue);
                // For example, Group with FindName 'smith' gives
                // (&(objectCategory=group)(cn=*smith*)), which matches any group whose cn contains
                // smith.
                _log.LogDebug("Start AD search with a filter - " + adSearcher.Filter);
                using (SearchResultCollection searchResults = adSearcher.FindAll())
                {
                    _log.LogDebug("Search done. Found " + Convert.ToString(searchResults.Count) + " match(es).");

                    foreach (SearchResult result in searchResults)
                    {
                        _log.LogDebug("Processing object - " + result.Path);
                        // A failure on one entry is logged and skipped, so the remaining results
                        // are still returned.
                        try
                        {
                            try
                            {
                                var objectDE = result.GetDirectoryEntry();

                                var item = this.CreateADObject(objectDE);
                                // Entries without a readable cn or distinguishedName come back
                                // null and are left out of the list.
                                if (item != null)
                                {
                                    objects.Add(item);
                                }
                            }
                            catch (Exception exc)
                            {
                                _log.LogError(exc, "Unexpected error while creating AD objects!");
                            }
                        }
                        catch (Exception exc)
                        {
                            _log.LogError(exc, "Unexpected error while creating AD object for " + result.Path);
                        }
                    }
                }
            }
        }

        return objects;
    }

    /// <summary>
    /// Builds an item from the entry bound for the result. cn and distinguishedName are required,
    /// and a missing one gives null. description is optional, and an error while reading it is
    /// logged without dropping the item.
    /// </summary>
    private ADObjectItem CreateADObject(DirectoryEntry objectDE)
    {
        _log.LogDebug("Collecting attributes from " + objectDE.Path);
        ADObjectItem returnItem = null;
        if (objectDE.Properties.Contains("cn"))
        {
            returnItem = new ADObjectItem
            {
                Name = Convert.ToString(objectDE.Properties["cn"].Value)
            };

            if (objectDE.Properties.Contains("distinguishedName"))
            {
                returnItem.DistinguishedName = Convert.ToString(objectDE.Properties["distinguishedName"].Value);
            }
            else
            {
                _log.LogDebug(objectDE.Path + ": cannot read 'distinguishedName' attribute!");
                return null;
            }

            try
            {
                if (objectDE.Properties.Contains("description"))
                {
                    returnItem.Description = Convert.ToString(objectDE.Properties["description"].Value);
                }
                else
                {
                    _log.LogDebug(objectDE.Path + ": cannot read 'description' attribute!");
                }
            }
            catch (Exception exc)
            {
                // sometimes description is multivalued (for multiple proxyaddress in exchange)
                _log.LogError(exc, "Cannot read 'description' attribute!");
            }

            return returnItem;
        }
        else
        {
            _log.LogDebug(objectDE.Path + ": cannot read 'cn' attribute!");
            return null;
        }
    }
}

public partial class ADObjectItem : ObservableObject
{
    /// <summary>
    /// Observable holder for one search hit; the list of these goes to the selection dialog when
    /// several objects match.
    /// </summary>
    [ObservableProperty]
    private string name;

    [ObservableProperty]
    private string distinguishedName;

    [ObservableProperty]
    private string description;
}
