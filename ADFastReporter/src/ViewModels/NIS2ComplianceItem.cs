using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ADFastReporter.ViewModels;

/// <summary>
/// Represents a single NIS2 compliance control item for UI binding with change notification.
/// </summary>
public class NIS2ComplianceItem : ObservableObject
{
    /// <summary>
    /// Backing fields are written only through SetProperty, so assigning them directly would skip
    /// change notification and leave bound controls stale.
    /// </summary>
    private string category;
    private string description;
    private string reportCode;
    private DateTime? lastChecked;
    private string status;
    private bool requiresAction;

    /// <summary>
    /// Gets or sets the category/control name.
    /// </summary>
    public string Category
    {
        get => category;
        // SetProperty compares with EqualityComparer<string>.Default and raises
        // PropertyChanging/PropertyChanged only when the value differs, so assigning the same text
        // again causes no UI refresh.
        set => SetProperty(ref category, value);
    }

    /// <summary>
    /// Gets or sets the description of the control.
    /// </summary>
    public string Description
    {
        get => description;
        set => SetProperty(ref description, value);
    }

    /// <summary>
    /// Gets or sets the report code identifier.
    /// </summary>
    public string ReportCode
    {
        get => reportCode;
        set => SetProperty(ref reportCode, value);
    }

    /// <summary>
    /// Gets or sets the last check timestamp.
    /// </summary>
    public DateTime? LastChecked
    {
        get => lastChecked;
        // Null is a distinct value here; going from null to a timestamp or back raises
        // PropertyChanged like any other change.
        set => SetProperty(ref lastChecked, value);
    }

    /// <summary>
    /// Gets or sets the compliance status.
    /// </summary>
    public string Status
    {
        get => status;
        set => SetProperty(ref status, value);
    }

    /// <summary>
    /// Gets or sets whether the control requires manual action.
    /// </summary>
    public bool RequiresAction
    {
        get => requiresAction;
        set => SetProperty(ref requiresAction, value);
    }
}
