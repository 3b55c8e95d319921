using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ADFastReporter.Models
{
    /// <summary>
    /// A group of filter criteria joined by one condition (table FilterGroup). A nested group
    /// hangs below the criteria that holds it; a root group has no parent criteria.
    /// </summary>
    public partial class FilterGroup : ObservableObject
    {
        [ObservableProperty]
        private int id;

        [ObservableProperty]
        [property: Required]
        private string code = string.Empty;

        [ObservableProperty]
        private FilterGroupCondition condition;

        [ObservableProperty]
        [property: InverseProperty(nameof(FilterCriteria.ParentFilterGroup))]
        private ObservableCollection<FilterCriteria> criterias = new();

        [ObservableProperty]
        [property: InverseProperty(nameof(FilterCriteria.SubFilterGroup))]
        private FilterCriteria parentFilterCriteria;
    }
}
