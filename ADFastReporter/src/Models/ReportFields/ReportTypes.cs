/*
 * Lists report categories as single-bit flags with Display labels, so several categories fit in
 * one value. For example, USERS_TYPE_ID | GROUPS_TYPE_ID is 5, and all eight together make 255.
 */
using ADFastReporter.Converters;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ADFastReporter.Models.ReportFields;

[Flags]
[TypeConverter(typeof(EnumDescriptionTypeConverter))]
public enum ReportTypes
{
    [Display(Name = "Users")]
    USERS_TYPE_ID = 1,

    [Display(Name = "Computers")]
    PC_TYPE_ID = 2,

    [Display(Name = "Groups")]
    GROUPS_TYPE_ID = 4,

    [Display(Name = "Exchange")]
    EX_TYPE_ID = 8,

    [Display(Name = "Contacts")]
    CONTACTS_TYPE_ID = 16,

    [Display(Name = "Printers")]
    PRINTERS_TYPE_ID = 32,

    [Display(Name = "Group Policy Objects")]
    GPO_TYPE_ID = 64,

    [Display(Name = "Organizational Units")]
    OU_TYPE_ID = 128
}
