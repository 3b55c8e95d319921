using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace ADFastReporter.Models
{
    /// <summary>
    /// A container of the directory tree the user picks locations from. Its children are loaded
    /// when the node is opened; until then IsLoadOnDemand is true.
    /// </summary>
    public partial class LocationItem : ObservableObject
    {
        [ObservableProperty]
        private string name;

        [ObservableProperty]
        private string distinguishedName;

        [ObservableProperty]
        private bool isChecked;

        [ObservableProperty]
        private bool isLoadOnDemand = true;

        public ObservableCollection<LocationItem> ChildLocations { get; } = new();

        public LocationItem(string name, string dn)
        {
            this.name = name;
            distinguishedName = dn;
        }
    }
}
