/*
 * Backs a dialog for defining a new report field. It holds the field being edited, a fixed list of
 * the data types offered, and one boolean flag per object category. The toolkit generates
 * observable properties for each of these. CleanUpData resets only the title and the field, so the
 * flags and the type list keep their values between uses.
 */
using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.Dialog;

public partial class NewFieldDialogViewModel : DialogViewModelBase
{
    [ObservableProperty] private BaseReportField reportField;
    [ObservableProperty] private List<FieldDataTypes> dataTypes;
    [ObservableProperty] private bool userType;
    [ObservableProperty] private bool computerType;
    [ObservableProperty] private bool groupType;
    [ObservableProperty] private bool exchangeType;
    [ObservableProperty] private bool contactsType;
    [ObservableProperty] private bool printersType;
    [ObservableProperty] private bool gPOType;
    [ObservableProperty] private bool oUType;

    public NewFieldDialogViewModel(ILogger<NewFieldDialogViewModel> logger) : base(logger)
    {
        // The four offered types are set once here, and nothing in this class rebuilds the list
        // later.
        DataTypes = [
            FieldDataTypes.STRING_TYPE,
            FieldDataTypes.INT_TYPE,
            FieldDataTypes.BOOL_TYPE,
            FieldDataTypes.DATE_TYPE
        ];
    }

    public override void CleanUpData()
    {
        DialogTitle = "Dialog";
        ReportField = new();
    }
}
