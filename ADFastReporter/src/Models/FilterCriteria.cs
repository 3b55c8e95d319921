using ADFastReporter.Core;
using ADFastReporter.Models.ReportFields;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ADFastReporter.Models
{
    /// <summary>
    /// One condition of a filter group (table FilterCriteria): a field, an operation and a value,
    /// or, when SubFilterGroupId is set, a nested group instead.
    /// </summary>
    public partial class FilterCriteria : ObservableObject
    {
        [ObservableProperty]
        private int id;

        [ObservableProperty]
        private int filterGroupId;

        [ObservableProperty]
        [property: ForeignKey(nameof(FilterGroupId))]
        private FilterGroup parentFilterGroup;

        [ObservableProperty]
        private int? fieldId;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(OperationList))]
        [property: ForeignKey(nameof(FieldId))]
        private BaseReportField field;

        [ObservableProperty]
        private FilterOperations.Operations operation;

        [ObservableProperty]
        private string? value;

        [ObservableProperty]
        private int? subFilterGroupId;

        [ObservableProperty]
        [property: ForeignKey(nameof(SubFilterGroupId))]
        private FilterGroup subFilterGroup;

        /// <summary>
        /// The message shown on the criteria when the form cannot be saved; not stored.
        /// </summary>
        [ObservableProperty]
        private string saveValidationError;

        [NotMapped]
        public FilterOperations FilterOperation => new FilterOperations(Operation);

        /// <summary>
        /// The operations the field's data type offers; none before a field is chosen.
        /// </summary>
        [NotMapped]
        public List<FilterOperations> OperationList => Field == null ? new() : FilterOperations.GetOperations((int)Field.DataType);

        /// <summary>
        /// The editor of the value that the program's filter editor shows; not stored.
        /// </summary>
        [ObservableProperty]
        [property: NotMapped]
        private object valueEditor;

        /// <summary>
        /// True when the criteria cannot be (fully) answered by the LDAP filter and each record
        /// must be checked after the search: fields without an LDAP form, memberships of one group
        /// kind (the LDAP clause also matches the other kinds), a text in a DN list and the
        /// operations that compare against a file list or the text length.
        /// </summary>
        [NotMapped]
        public bool LocalFilter
        {
            get
            {
                if (Field != null)
                {
                    if (FieldUtils.EmptyLdapFilter(Field.DataType))
                        return true;

                    if (Field.DataType == FieldDataTypes.MEMBER_DISTRIBUTION ||
                        Field.DataType == FieldDataTypes.MEMBER_DOMAIN_LOCAL ||
                        Field.DataType == FieldDataTypes.MEMBER_GLOBAL ||
                        Field.DataType == FieldDataTypes.MEMBER_SECURITY ||
                        Field.DataType == FieldDataTypes.MEMBER_UNIVERSAL)
                        return true;

                    // The directory matches no part of a DN, so a text in a DN list is looked for here.
                    if (Field.DataType == FieldDataTypes.MULTI_DN_TYPE &&
                        (Operation == FilterOperations.Operations.Contains || Operation == FilterOperations.Operations.NotContains))
                        return true;
                }

                return Operation == FilterOperations.Operations.IsIncludedIn ||
                    Operation == FilterOperations.Operations.IsNotIncludedIn ||
                    Operation == FilterOperations.Operations.IsShorterThan ||
                    Operation == FilterOperations.Operations.IsLongerThan;
            }
        }

        /// <summary>
        /// The value as the filter description shows it: coded values by name, DNs shortened,
        /// most values in single quotes; an empty value gives "".
        /// </summary>
        [NotMapped]
        public string DisplayValue
        {
            get
            {
                if (Field != null)
                {
                    // Value holds the numeric code for these fields.
                    if (Field.DataType == FieldDataTypes.SAMACC_TYPE)
                        return "'" + FieldUtils.GetSamAccType(Convert.ToInt32(Value)) + "'";
                    if (Field.DataType == FieldDataTypes.GROUP_TYPE)
                        return "'" + FieldUtils.GetGroupType(Convert.ToInt64(Value)) + "'";
                    if (Field.DataType == FieldDataTypes.GROUP_SCOPE)
                        return "'" + FieldUtils.GetGroupScope(Convert.ToInt32(Value)) + "'";
                    if (Field.DataType == FieldDataTypes.GPOSTATE_TYPE)
                        return "'" + FieldUtils.GetGPOState(Convert.ToInt32(Value)) + "'";
                    if (Field.DataType == FieldDataTypes.SYSFLAG_TYPE)
                        return "'" + FieldUtils.GetSysFlag(Convert.ToInt64(Value)) + "'";

                    // DN-valued fields are shown by their name.
                    if (Field.DataType == FieldDataTypes.MEMBER_DIRECT ||
                        Field.DataType == FieldDataTypes.PRGROUP_TYPE ||
                        Field.DataType == FieldDataTypes.MEMBER_INHERITED ||
                        Field.DataType == FieldDataTypes.PARENT_CONTAINER ||
                        Field.DataType == FieldDataTypes.PARENT_NAME ||
                        Field.DataType == FieldDataTypes.PARENT_OU)
                        return "'" + ADHelper.ProcessDN(Value, DNDisplayFormat.DN_CN) + "'";
                }

                if (!string.IsNullOrEmpty(Value))
                {
                    // Between stores "from;to".
                    if (Operation == FilterOperations.Operations.Between ||
                        Operation == FilterOperations.Operations.NotBetween)
                    {
                        string[] values = Value.Split(';');
                        if (values.Length == 2)
                            return "'" + values[0] + "' and '" + values[1] + "'";
                    }

                    if (Operation == FilterOperations.Operations.InLast ||
                        Operation == FilterOperations.Operations.InNext)
                        return Convert.ToInt32(Value) == 1 ? Value + " day" : Value + " days";

                    // Relative values are stored as "days;BEFORE" or "days;AFTER".
                    if (Operation == FilterOperations.Operations.GreaterRelative ||
                        Operation == FilterOperations.Operations.LessRelative)
                    {
                        string[] values = Value.Split(';');
                        if (values.Length == 2)
                            return values[0] + " days " + (values[1] == "BEFORE" ? "before today's date" : "after today's date");
                    }

                    if (Operation == FilterOperations.Operations.IsShorterThan ||
                        Operation == FilterOperations.Operations.IsLongerThan)
                        return Convert.ToInt32(Value) == 1 ? "'" + Value + "' character" : "'" + Value + "' characters";
                }

                return !string.IsNullOrEmpty(Value) ? "'" + Value + "'" : "";
            }
        }
    }
}
