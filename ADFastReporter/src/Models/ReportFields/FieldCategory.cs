namespace ADFastReporter.Models.ReportFields;

public static class FieldCategory
{
    /// <summary>
    /// The NIS2 fields are stored with FieldCategory 200, the value of CUSTOM_CATEGORY.
    /// </summary>
    public const FieldCategories NIS2 = FieldCategories.CUSTOM_CATEGORY;
}
