/*
 * Holds an editable report definition and validates it through ObservableValidator attributes: a
 * report type must be chosen, and the name must contain non-blank text. Changing ReportType also
 * raises a change notification for FieldsFilteredList, which hides the objectClass field for OU
 * reports.
 */
using ADFastReporter.Database.Base.Entities;
using ADFastReporter.Dialog.Enums;
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ADFastReporter.Models;

public partial class ReportForm : ObservableValidator
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FieldsFilteredList))]
    [Required(ErrorMessage = ValidationErrorMessages.FormRequiredValue)]
    [CustomValidation(typeof(ReportForm), nameof(ValidateReportTypeSelection))]
    private int _reportType;

    [Required(ErrorMessage = ValidationErrorMessages.FormRequiredValue)]
    [ObservableProperty]
    [CustomValidation(typeof(ReportForm), nameof(ValidateName))]
    private string _name;

    [ObservableProperty]
    private string _description;

    [ObservableProperty]
    private int _id;

    [ObservableProperty]
    private List<ReportField> _fields = new List<ReportField>();

    /// <summary>
    /// Recomputed on every read. For OU reports it returns a new list without objectClass; for any
    /// other type it returns the Fields list itself, so edits to the result reach Fields only in
    /// that case.
    /// </summary>
    public List<ReportField>? FieldsFilteredList
    {
        get
        {
            if (ReportType == DataProvider.OU)
            {
                return Fields.Where(f => f.Property != "objectClass").ToList();
            }
            return Fields;
        }
    }

    /// <summary>
    /// [Required] never rejects an int, because an int is never null. This check is what refuses
    /// the default 0; any positive value passes.
    /// </summary>
    public static ValidationResult ValidateReportTypeSelection(int selectedReportType)
    {
        if (selectedReportType > 0)
        {
            return ValidationResult.Success;
        }
        var result = new ValidationResult("Report type not selected");
        return result;
    }

    public static ValidationResult ValidateName(string name)
    {
        if (!string.IsNullOrWhiteSpace(name))
        {
            return ValidationResult.Success;
        }

        var result = new ValidationResult(ValidationErrorMessages.FormRequiredValue);
        return result;
    }
}
