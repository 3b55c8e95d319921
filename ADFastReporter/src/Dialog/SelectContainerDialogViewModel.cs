/*
 * Drives a lazily loaded tree of directory containers from which the user checks locations. Setup
 * needs CurrentConnection already set. It resolves the domain, stores one domain controller's name
 * and seeds the tree with a single root node. LoadChilds, exposed as a command, fills the selected
 * node's direct children through that controller. SaveData walks the loaded tree and collects
 * every checked node.
 */
using ADFastReporter.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace ADFastReporter.Dialog;

public partial class SelectContainerDialogViewModel : DialogViewModelBase
{
    private ObservableCollection<LocationItem> _locationItems = new();
    public ObservableCollection<LocationItem> LocationItems 
    {
        get => _locationItems;
        set => SetProperty(ref _locationItems, value);
    }

    private LocationItem? _selectedLocation;
    public LocationItem? SelectedLocation
    {
        get => _selectedLocation;
        set => SetProperty(ref _selectedLocation, value);
    }
    public Connection? CurrentConnection { get; set; }
    /// <summary>
    /// Rebuilt on every SaveData, it holds the tree's own LocationItem instances, not copies.
    /// </summary>
    public List<LocationItem> SelectedLocations { get; set; }
    public bool MoveToOU { get; set; }
    
    public string? InfoText { get; set; }

    /// <summary>
    /// Set by Setup, it is the server part of every LDAP path that LoadChilds builds, so all reads
    /// go to one controller.
    /// </summary>
    private string domainControllerName = String.Empty;

    public SelectContainerDialogViewModel(ILogger<SelectContainerDialogViewModel> logger) : base(logger) 
    {
        _log.LogDebug("SelectContainerDialogViewModel - Create.");
        SelectedLocations = new();
    }

    public override bool SaveData(object window)
    {
        SelectedLocations.Clear();
        GetSelectedLocations(LocationItems);
        return SelectedLocations.Count > 0;
    }

    /// <summary>
    /// Depth-first, a node is added before its descendants, and checked children of a checked
    /// parent are added too. Only nodes already loaded by LoadChilds are visited.
    /// </summary>
    private void GetSelectedLocations(ObservableCollection<LocationItem> locationItems)
    {
        foreach (var item in locationItems)
        {
            if (item.IsChecked) SelectedLocations.Add(item);
            if (item.ChildLocations.Count > 0) GetSelectedLocations(item.ChildLocations);
        }
    }

    [RelayCommand]
    private void LoadChilds()
    {        
        if (SelectedLocation != null)
        {
            // Clearing first makes a repeated load replace the children instead of appending
            // duplicates.
            SelectedLocation.ChildLocations.Clear();
            using DirectoryEntry dirEntry = new($"LDAP://{domainControllerName}/{SelectedLocation.DistinguishedName}");
            dirEntry.AuthenticationType = AuthenticationTypes.Secure;
            // With UseCurrentUser, the secure bind uses the process's own credentials; otherwise
            // the stored username and password are supplied.
            if (!CurrentConnection.UseCurrentUser)
            {
                dirEntry.Username = CurrentConnection.Username;
                dirEntry.Password = CurrentConnection.Password;
            }
            using DirectorySearcher searcher = new(dirEntry)
            {
                PageSize = 1000,
                CacheResults = false,
                SearchScope = SearchScope.OneLevel
            };
            searcher.PropertiesToLoad.AddRange(new[] { "name", "distinguishedName", "objectClass"});
            // OneLevel scope limits this to immediate child containers, organizational units and
            // the builtin domain, excluding group policy containers.
            searcher.Filter = "(&(|(objectClass=container)(objectClass=organizationalUnit)(objectClass=builtinDomain))(!objectClass=groupPolicyContainer))";
            using var searchResult = searcher.FindAll();
            if (searchResult != null)
            {
                foreach (SearchResult result in searchResult)
                {
                    // Results without a distinguishedName are skipped, since it is the base path
                    // for that node's own child search.
                    if (result.Properties.Contains("distinguishedName"))
                    {
                        string name = String.Empty;
                        if (result.Properties.Contains("name"))
                        {
                            name = Convert.ToString(result.Properties["name"][0]);
                        }
                        else
                        {
                            // The fallback label is the first component's value, e.g.
                            // CN=Users,DC=corp,DC=local gives Users.
                            name = GetName(Convert.ToString(result.Properties["distinguishedName"][0]));
                        }
                        SelectedLocation.ChildLocations.Add(CreateLocationItem(
                            name,                            
                            Convert.ToString(result.Properties["distinguishedName"][0])
                        ));
                    }
                }
            }
            // This is cleared even when the search found no children.
            SelectedLocation.IsLoadOnDemand = false;
        }
    }

    public override void Setup()
    {
        _log.LogDebug("Setup container tree view data.");
        LocationItems.Clear(); 
        SelectedLocation = null;
        // MoveToOU only changes this prompt.
        if (MoveToOU) InfoText = "Select the new location.";
        else InfoText = "Select the location you want to search.";
        try
        {            
            var context = CurrentConnection.GetContext();
            var domain = Domain.GetDomain(context);
            domainControllerName = domain.FindDomainController().Name;
            using DirectoryEntry rootEntry = domain.GetDirectoryEntry();
            LocationItems.Add(CreateLocationItem(
                domain.Name,
                Convert.ToString(rootEntry.Properties["distinguishedName"].Value)
            ));
        }
        catch (Exception exc)
        {
            _log.LogError(exc, "Could not get root tree view element.");
            // The failure is logged and rethrown, leaving the tree empty for the caller.
            throw;
        }
    }

    private LocationItem CreateLocationItem(string name, string dn)
    {
        return new(name, dn);
    }

    /// <summary>
    /// Returns the value of a DN's first component, or the whole DN if anything inside throws;
    /// empty input returns empty.
    /// </summary>
    private string? GetName(string nameDN)
    {
        if (String.IsNullOrEmpty(nameDN)) return String.Empty;
        string? resultName = nameDN;
        try
        {
            List<string> parts = GetParts(nameDN);
            // Without '=', IndexOf gives -1 and Remove(0, 0) keeps the part unchanged.
            resultName = parts[0].Remove(0, parts[0].IndexOf('=') + 1);
        }
        catch (Exception) {}
        return resultName;
    }

    /// <summary>
    /// The appended comma lets the last component be emitted by the same rule. Escaped commas stay
    /// inside a part, e.g. OU=A\,B,DC=x yields "OU=A\,B" and "DC=x".
    /// </summary>
    private static List<string> GetParts(string dn)
    {
        List<string> list = new();
        int startIndex = 0;
        dn += ",";
        for (int index = 0; index < dn.Length; ++index)
        {
            if (dn[index] == ',' && dn[index - 1] != '\\')
            {
                list.Add(dn.Substring(startIndex, index - startIndex));
                startIndex = index + 1;
            }
        }
        return list;
    }

}
