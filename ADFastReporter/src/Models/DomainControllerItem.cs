/*
 * Holds one domain controller entry for data binding: changing Name raises a change notification,
 * and equality and hashing use only Name, so two entries with different Id or ConnectionId still
 * match.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace ADFastReporter.Models;

public class DomainControllerItem : ObservableObject
{
    private string _name;
    public int Id { get; set; }
    public int ConnectionId { get; set; }

    public string Name
    {
        get => _name;
        // SetProperty stores the value and raises notifications only when it differs from the
        // current name.
        set => SetProperty(ref _name, value);
    }

    public DomainControllerItem(string name)
    {
        Name = name;
    }

    public override bool Equals(object? obj)
    {
        if (obj is not DomainControllerItem other)
            return false;
        return Name == other.Name;
    }

    public override int GetHashCode()
    {
        return Name.GetHashCode();
    }
}
