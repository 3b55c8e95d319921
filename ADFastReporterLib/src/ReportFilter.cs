/*
 * Represents one report condition on an Active Directory field and turns it into either an LDAP
 * filter fragment for the directory search or a pass/fail test on a ReportRecord that has already
 * been fetched. LocalFilter reports which of the two paths suits a condition. Field types that
 * membership-by-group-kind or an empty LDAP filter covers, and the file-list operators, are
 * evaluated in memory through the static DoLocalFilter; the other conditions are given to
 * GetLdapFilter. DisplayValue and ToString build the readable text of the condition, prefixed by
 * its And/Or link. Both evaluation paths read Field and Operation. The data constructors fill
 * these, but XML deserialization does not, so they must be assigned before either path runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.Xml.Serialization;
using System.Data.Common;
using System.IO;

namespace ADFastReporterLib
{
    /// <summary>
    /// Instances are mutable and hold one lazily filled cache, fileFilterValues. DoLocalFilter
    /// fills it on first use, so one instance reused across many records reads its list file only
    /// once on the local path.
    /// </summary>
    public class ReportFilter
    {
        #region constants

        /// <summary>
        /// Generalized-time text used only for the WhenChanged field: year down to seconds, one
        /// fractional digit, then a literal Z. Values go through ToUniversalTime before formatting,
        /// so the Z suffix matches. Every other date field is compared as a Windows file-time
        /// integer produced by ToFileTimeUtc.
        /// </summary>
        const string DATE_FORMAT = "yyyyMMddHHmmss.f'Z'";
        /// <summary>
        /// Extensible-match rule placed between an attribute name and '=' so the server tests the
        /// given bits with a bitwise AND instead of comparing the whole value. For example, attr +
        /// bitwiseCompare + "=2" matches entries whose value has bit 2 set.
        /// </summary>
        const string bitwiseCompare = ":1.2.840.113556.1.4.803:";

        /// <summary>
        /// Values of FilterLink. NO_LINK prints no And/Or word before the condition in ToString.
        /// AND_LINK equals the int default, so a filter whose link is never set reads as And.
        /// </summary>
        public const int NO_LINK = -1;
        public const int AND_LINK = 0;
        public const int OR_LINK = 1;

        #endregion;
        
        #region public properties

        /// <summary>
        /// Holds the lowercased, trimmed lines of the file named by Value. It is built on the first
        /// IsIncludedIn/IsNotIncludedIn local check of a string field and reused for later records;
        /// until then it is null. GetLdapFilter does not use it and rereads the file on each call.
        /// </summary>
        private HashSet<string> fileFilterValues = null;

        /// <summary>
        /// FieldID is also the key into ReportRecord.FieldItems in DoLocalFilter. OperationID is
        /// the numeric Operations value that GetLdapFilter and ToString switch on, while
        /// DoLocalFilter reads Operation.OperatorType, so the two must agree; each data constructor
        /// derives one from the other.
        /// </summary>
        public int _ID { get; set; }
        public int ReportID { get; set; }
        public int FieldID { get; set; }
        /// <summary>
        /// XmlSerializer skips Field and Operation, so a deserialized instance has both null.
        /// LocalFilter and ToString tolerate a null Field, but GetLdapFilter, DisplayValue's
        /// operator part and DoLocalFilter need them set.
        /// </summary>
        [XmlIgnore]
        public ReportField Field { get; set; }
        public int OperationID { get; set; }
        [XmlIgnore]
        public FilterOperations Operation { get; set; }
        /// <summary>
        /// Raw operand as entered. It can be a plain value, a DN, boolean text, a day count, two
        /// parts joined by ';' (Between/NotBetween dates, or count;BEFORE / count;AFTER for the
        /// relative operators), or a file path for the IsIncludedIn operators.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// One of NO_LINK, AND_LINK or OR_LINK. ToString prints nothing, "And " or "Or " for them,
        /// and treats any value other than NO_LINK and AND_LINK as Or.
        /// </summary>
        public int FilterLink { get; set; }
        /// <summary>
        /// True when DoLocalFilter must check the condition in memory rather than the directory.
        /// The three tests run in order and the first match wins. With a null Field only the
        /// operator test applies, and an OperationID of 0 or less skips that test too, giving
        /// false.
        /// </summary>
        public bool LocalFilter
        {
            get
            {
                // Empty ldap filter
                if (Field != null && ReportField.EmptyLdapFilter(Field.DataType))
                    return true;

                // Local fields
                if (Field != null)
                {
                    // These five membership-by-group-kind field types report true whatever the
                    // operator. GetLdapFilter still has exact-match branches for them under
                    // Contains/NotContains.
                    int[] localFields = 
                    {
                        // Memberof fields by group kind
                        (int)ReportField.FieldType.MemberofDistribution,
                        (int)ReportField.FieldType.MemberofLocal,
                        (int)ReportField.FieldType.MemberofGlobal,
                        (int)ReportField.FieldType.MemberofSecurity,
                        (int)ReportField.FieldType.MemberofUniversal
                    };

                    if (localFields.Contains(Field.DataType))
                        return true;
                }

                // Local Operators
                if (OperationID > 0)
                {
                    // The two file-list operators make the condition local whatever the field
                    // type. DoLocalFilter then checks them against its cached line set.
                    int[] localOps = 
                        {
                            (int)FilterOperations.Operations.IsIncludedIn,
                            (int)FilterOperations.Operations.IsNotIncludedIn
                        };

                    if (localOps.Contains(OperationID))
                        return true;
                }
                
                // Default - by Ldap Filters
                return false;
            }
        }
        /// <summary>
        /// Gives the operand text for ToString, mostly wrapped in single quotes. Field-type special
        /// cases are checked first and return before any operator formatting, so a GroupType filter
        /// still shows the mapped type name whatever its operator. With an empty Value and no
        /// special case the result is an empty string. A null Value passes the != "" test and
        /// yields ''.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                // Return value formatted with ' '

                // Special cases
                if (Field != null)
                {
                    // Coded fields show the text that ReportField maps the stored number to, so
                    // Value must be numeric text here. SamAccountType, GroupScope and GPOState are
                    // parsed as 32-bit integers, GroupType and SystemFlag as 64-bit.
                    if (Field.DataType == (byte)ReportField.FieldType.SamAccountType)
                        return "'" + ReportField.GetSamAccType(Convert.ToInt32(this.Value)) + "'";
                    if (Field.DataType == (byte)ReportField.FieldType.GroupType)
                        return "'" + ReportField.GetGroupType(Convert.ToInt64(this.Value)) + "'";
                    if (Field.DataType == (byte)ReportField.FieldType.GroupScope)
                        return "'" + ReportField.GetGroupScope(Convert.ToInt32(this.Value)) + "'";
                    if (Field.DataType == (byte)ReportField.FieldType.GPOState)
                        return "'" + ReportField.GetGPOState(Convert.ToInt32(this.Value)) + "'";
                    if (Field.DataType == (byte)ReportField.FieldType.SystemFlag)
                        return "'" + ReportField.GetSysFlag(Convert.ToInt64(this.Value)) + "'";

                    // DN-valued fields are shortened for display through ADHelper.ProcessDN with
                    // format argument 2, rather than with the Options.DNFormat that DoLocalFilter
                    // uses.
                    if (Field.DataType == (byte)ReportField.FieldType.Memberof ||
                        Field.DataType == (byte)ReportField.FieldType.PrimaryGroup ||
                        Field.DataType == (byte)ReportField.FieldType.InheritedMemberof ||
                        Field.DataType == (byte)ReportField.FieldType.Container ||
                        Field.DataType == (byte)ReportField.FieldType.Parent ||
                        Field.DataType == (byte)ReportField.FieldType.OU)
                        return "'" + ADHelper.ProcessDN(this.Value, 2) + "'";
                }

                // Operators
                if (this.Operation != null && this.Value != "")
                {
                    // Between operators
                    if (this.Operation.OperatorType == FilterOperations.Operations.Between ||
                        this.Operation.OperatorType == FilterOperations.Operations.NotBetween)
                    {
                        // Exactly two ';'-separated parts turn "a;b" into "'a' and 'b'". Any other
                        // count falls through the later operator checks, and the default at the
                        // end quotes the whole raw Value.
                        String[] values = Value.Split(';');
                        if (values.Length == 2)
                            return "'" + values[0] + "' and '" + values[1] + "'";
                    }

                    // In operator
                    if (this.Operation.OperatorType == FilterOperations.Operations.InLast ||
                        this.Operation.OperatorType == FilterOperations.Operations.InNext)
                        return Convert.ToInt32(Value) == 1 ? Value + " day" : Value + " days";

                    // Relative operands read as count;direction. "3;BEFORE" becomes "3 days before
                    // today's date", and any second part other than BEFORE reads as after. The
                    // InLast/InNext branch above is singular only for exactly 1, so "1" gives "1
                    // day" and "0" gives "0 days".
                    if (this.Operation.OperatorType == FilterOperations.Operations.GreaterRelative ||
                        this.Operation.OperatorType == FilterOperations.Operations.LessRelative)
                    {
                        String[] values = Value.Split(';');
                        if (values.Length == 2)
                            return values[0] + " days " + (values[1] == "BEFORE" ? "before today's date" : "after today's date");
                    }

                    // Length operators quote the number and make the unit plural as needed: "1"
                    // gives "'1' character" and "12" gives "'12' characters". Value must parse as
                    // an integer.
                    if (this.Operation.OperatorType == FilterOperations.Operations.IsShorterThan ||
                        this.Operation.OperatorType == FilterOperations.Operations.IsLongerThan)
                    {
                        return Convert.ToInt32(Value) == 1 ? "'" + Value + "' character" : "'" + Value + "' characters";
                    }
                }

                // Default
                return (Value != "") ? "'" + Value + "'" : "";
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. This one leaves every ID at 0,
        /// FilterLink equal to AND_LINK, and Field, Operation and Value null.
        /// </summary>
        public ReportFilter() { }

        /// <summary>
        /// Builds a filter from loosely typed column values, converting each with Convert so that
        /// boxed numbers and numeric strings both work. Operation is derived from OperationID here,
        /// keeping the two in step; Field comes from the caller and may be null.
        /// </summary>
        public ReportFilter(object id, object reportId, object fieldID, object operationID, object value, object filterLink, ReportField fieldObj)
        {
            this._ID = Convert.ToInt32(id);
            this.ReportID = Convert.ToInt32(reportId);
            this.FieldID = Convert.ToInt32(fieldID);
            this.OperationID = Convert.ToInt32(operationID);
            this.Value = Convert.ToString(value);
            this.Field = fieldObj;
            this.Operation = new FilterOperations((FilterOperations.Operations)this.OperationID);
            // A filterLink that DBHelper.CheckNotNull rejects becomes NO_LINK; otherwise the
            // numeric link is stored as it is.
            if (DBHelper.CheckNotNull(filterLink))
                this.FilterLink = Convert.ToInt32(filterLink);
            else
                this.FilterLink = NO_LINK;
        }

        /// <summary>
        /// Builds a filter from values that are already typed, deriving OperationID from the
        /// supplied operation, which must not be null. An id of 0 or less leaves _ID at its default
        /// of 0.
        /// </summary>
        public ReportFilter(int id, int reportId, int fieldID, FilterOperations operation, string value, String filterLink, ReportField fieldObj)
        {
            if (id > 0)
            {
                this._ID = id;
            }
            this.ReportID = reportId;
            this.FieldID = fieldID;
            this.OperationID = (int)operation.OperatorType;
            this.Field = fieldObj;
            this.Operation = operation;
            this.Value = value;

            // filterLink is matched case-sensitively. "OR" and "AND" set the link, and null or
            // empty gives NO_LINK. Any other text, such as "or", leaves FilterLink at 0, which
            // reads as AND_LINK.
            if (!string.IsNullOrEmpty(filterLink))
            {
                if (filterLink == "OR")
                    this.FilterLink = OR_LINK;
                if (filterLink == "AND")
                    this.FilterLink = AND_LINK;
            }
            else
                this.FilterLink = NO_LINK;
        }
        #endregion

        /// <summary>
        /// Renders the link word, then the field name, the operator text from
        /// FilterOperations.GetDisplayName, and DisplayValue, all separated by single spaces. The
        /// operator text is taken from OperationID, not from Operation, so this works even when
        /// Operation is null, as long as DisplayValue does not need it.
        /// </summary>
        public override string ToString()
        {
            if (this.Field != null)
                return
                ((this.FilterLink == ReportFilter.NO_LINK) ? "" :
                        (this.FilterLink == ReportFilter.AND_LINK) ?
                        "And " : "Or ")
                    + this.Field.DisplayName
                    + " " + FilterOperations.GetDisplayName((FilterOperations.Operations)this.OperationID, true)
                    + " " + this.DisplayValue;

            // Used when no Field is attached, for example after XML deserialization. The layout is
            // the same, but the numeric FieldID is printed in place of the display name.
            return
                 ((this.FilterLink == ReportFilter.NO_LINK) ? "" :
                        (this.FilterLink == ReportFilter.AND_LINK) ?
                        "And " : "Or ")
                    + this.FieldID
                    + " " + FilterOperations.GetDisplayName((FilterOperations.Operations)this.OperationID, true)
                    + " " + this.DisplayValue;
        }

        /// <summary>
        /// Returns one LDAP filter fragment for this condition, or an empty string when nothing is
        /// produced. Checks run in a fixed order: empty-filter field types, the UserAccountControl
        /// flag range, the fixed special fields, and then the operator switch, with field-specific
        /// adjustments made just before it. Field must be set. adEntry is used only to look up a
        /// SID for PrimaryGroup and Memberof, and reportTypeId only to rename the ManagedBy
        /// attribute.
        /// </summary>
        public string GetLdapFilter(DirectoryEntry adEntry, int reportTypeId)
        {
            // Collect ldap filter details

            // Empty Ldap filter
            if (ReportField.EmptyLdapFilter(this.Field.DataType))
                return String.Empty;

            // Properies
            String value = ADHelper.FixLdapSpecialChars(this.Value);

            // fieldName starts as the LDAP attribute name but may be rewritten below (GroupScope
            // value 4, ManagedBy), so later branches must use this variable rather than
            // Field.Name. The value escaped through ADHelper.FixLdapSpecialChars serves plain
            // comparisons, while the date branches and the SID lookups read the raw this.Value.
            String fieldName = this.Field.Name;

            // User account control flags
            if (this.Field.DataType >= (byte)ReportField.FieldType.LogonScript &&
                this.Field.DataType <= (byte)ReportField.FieldType.TrustedToAuthForDelegation)
            {
                // Flag fields are recognized by a numeric range of FieldType values from
                // LogonScript to TrustedToAuthForDelegation, so this depends on the enum order.
                // Each case emits a bitwise test against one UserAccountControl bit, and a type
                // inside the range with no case leaves flagFilter empty and returns "". The value
                // is then read as a boolean: true keeps the test, false wraps it in (! ...), and
                // text other than a boolean makes Convert.ToBoolean throw.
                String flagFilter = "";

                switch (this.Field.DataType)
                {
                    case (byte)ReportField.FieldType.LogonScript:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.SCRIPT) + ")";
                        break;
                    // For example, AccountDisabled with value "False" gives
                    // (!(attr<bitwiseCompare>=N)), where N is the integer of the ACCOUNTDISABLE
                    // member; the operator is not consulted.
                    case (byte)ReportField.FieldType.AccountDisabled:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.ACCOUNTDISABLE) + ")";
                        break;
                    case (byte)ReportField.FieldType.HomedirRequired:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.HOMEDIR_REQUIRED) + ")";
                        break;
                    case (byte)ReportField.FieldType.PasswordNotRequired:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.PASSWD_NOTREQD) + ")";
                        break;
                    case (byte)ReportField.FieldType.PasswordCantChange:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.PASSWD_CANT_CHANGE) + ")";
                        break;
                    case (byte)ReportField.FieldType.PwdEncryptedText:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.ENCRYPTED_TEXT_PASSWORD_ALLOWED) + ")";
                        break;
                    case (byte)ReportField.FieldType.DuplicateAccount:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.TEMP_DUPLICATE_ACCOUNT) + ")";
                        break;
                    case (byte)ReportField.FieldType.InterdomainTrustAccount:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.INTERDOMAIN_TRUST_ACCOUNT) + ")";
                        break;
                    case (byte)ReportField.FieldType.WorkstationTrustAccount:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.WORKSTATION_TRUST_ACCOUNT) + ")";
                        break;
                    case (byte)ReportField.FieldType.ServerTrustAccount:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.SERVER_TRUST_ACCOUNT) + ")";
                        break;
                    case (byte)ReportField.FieldType.PasswordDoesntExpire:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.DONT_EXPIRE_PASSWD) + ")";
                        break;
                    case (byte)ReportField.FieldType.SmartcardRequired:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.SMARTCARD_REQUIRED) + ")";
                        break;
                    case (byte)ReportField.FieldType.TrustedForDelegation:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.TRUSTED_FOR_DELEGATION) + ")";
                        break;
                    case (byte)ReportField.FieldType.NotDelegated:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.NOT_DELEGATED) + ")";
                        break;
                    case (byte)ReportField.FieldType.UseDESOnly:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.USE_DES_KEY_ONLY) + ")";
                        break;
                    case (byte)ReportField.FieldType.PreauthNotRequired:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.DONT_REQUIRE_PREAUTH) + ")";
                        break;
                    case (byte)ReportField.FieldType.PasswordExpired:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.PASSWORD_EXPIRED) + ")";
                        break;
                    case (byte)ReportField.FieldType.TrustedToAuthForDelegation:
                        flagFilter = "(" + fieldName + bitwiseCompare + "=" + Convert.ToInt32(ReportField.UserAccountControl.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION) + ")";
                        break;
                }

                // Unknown type
                if (string.IsNullOrEmpty(flagFilter))
                    return "";

                // Equals operator (Yes/No boolean field)
                if (!Convert.ToBoolean(value))
                    return "(!" + flagFilter + ")";
                else
                    return flagFilter;
            }

            // Special cases
            switch (this.Field.DataType)
            {
                // ObjectType ignores the operator and maps three exact, case-sensitive words to
                // fixed filters. Any other value, including lower-case "user", yields an empty
                // string.
                case (byte)ReportField.FieldType.ObjectType: /* Object Type */
                    if (value == "User")
                        return "(sAMAccountType=805306368)";
                    else if (value == "Contact")
                        return "(objectClass=contact)";
                    else if (value == "Group")
                        return "(objectCategory=group)";
                    else
                        return "";

                // This and the following boolean special fields do not consult the operator. Only
                // the boolean Value decides between the listed primaryGroupId test and its
                // negation.
                case (byte)ReportField.FieldType.MembersOfDomainControllers: /* GroupOfUserIsInDC */
                    if (Convert.ToBoolean(value))
                        return "(|(primaryGroupId=516)(primaryGroupId=521))";
                    else
                        return "(!(|(primaryGroupId=516)(primaryGroupId=521)))";

                case (byte)ReportField.FieldType.MembersOfDomainUsers: /* GroupOfUserIsInUsers */
                    if (Convert.ToBoolean(value))
                        return "(primaryGroupId=513)";
                    else
                        return "(!(primaryGroupId=513))";

                case (byte)ReportField.FieldType.MembersOfDomainGuests:
                    if (Convert.ToBoolean(value))
                        return "(primaryGroupId=514)";
                    else
                        return "(!(primaryGroupId=514))";

                // Presence test: true requires at least one memberOf value, and false requires
                // none.
                case (byte)ReportField.FieldType.HasGroupMemberships:
                    if (Convert.ToBoolean(value))
                        return "(memberOf=*)";
                    else
                        return "(!(memberOf=*))";

                // Treats an accountExpires of 0 or Int64.MaxValue (9223372036854775807) as never
                // expiring. The false branch is the range 1 to Int64.MaxValue - 1, so entries that
                // lack the attribute match neither branch.
                case (byte)ReportField.FieldType.NeverExpires:
                    if (Convert.ToBoolean(value))
                        return "(|(accountExpires=0)(accountExpires=9223372036854775807))";
                    else
                        return "(&(accountExpires>=1)(accountExpires<=9223372036854775806))";

                // True means neither authOrig nor unauthOrig is present. False means at least one
                // of them is, the De Morgan complement of the true branch.
                case (byte)ReportField.FieldType.AcceptMessagesFromEveryone:
                    if (Convert.ToBoolean(value))
                        return "(&(!(authOrig=*))(!(unauthOrig=*)))";
                    else
                        return "(|(authOrig=*)(unauthOrig=*))";

                // True matches entries where the attribute is absent or bit 2 is not set. False
                // requires bit 2 to be set.
                case (byte)ReportField.FieldType.ExchangeOMA:  /* OMA State */
                    if (Convert.ToBoolean(value))
                        return "(|(!(msExchOmaAdminWirelessEnable=*))(!(msExchOmaAdminWirelessEnable" + bitwiseCompare + "=2)))";
                    return "(msExchOmaAdminWirelessEnable" + bitwiseCompare + "=2)";

                // True requires msExchPoliciesExcluded to be absent. False requires it to equal
                // the fixed GUID string, so an entry holding some other value matches neither
                // branch.
                case (byte)ReportField.FieldType.EmailAddressPolicyEnabled:
                    if (Convert.ToBoolean(value))
                        return "(!(msExchPoliciesExcluded=*))";
                    return "(msExchPoliciesExcluded={26491CFC-9E50-4857-861B-0CB8DF22B5D7})";
            } 

            // Collect Filter Data
            string prefix = "";
            // filterUserSid is filled only for Memberof and read only by its Contains/NotContains
            // branches. revertGroupScope is set only in the GroupType-zero case and swaps the Is
            // and IsNot outputs. prefix stays empty unless one of the bitwise fields sets it.
            string filterUserSid = "";
            bool revertGroupScope = false;

            // Get primary group SID
            if (this.Field.DataType == (int)ReportField.FieldType.PrimaryGroup) /* User Primary Group */
                value = ADHelper.GetSidFromDN(this.Value, adEntry);

            // Get Memberof filter group SID
            if (this.Field.DataType == (int)ReportField.FieldType.Memberof)
                filterUserSid = ADHelper.GetSidFromDN(this.Value, adEntry);

            // Bitwise compare for Group Scope, Group Type and System Flag
            if (this.Field.DataType == (int)ReportField.FieldType.GroupScope || 
                this.Field.DataType == (int)ReportField.FieldType.GroupType ||
                this.Field.DataType == (int)ReportField.FieldType.SystemFlag)
            {
                // Special cases - Distribution as no Grouptype value
                if (this.Field.DataType == (int)ReportField.FieldType.GroupType && Convert.ToInt32(value) == 0)
                {
                    // A GroupType value of 0 has no bit to test, so it is replaced by int.MinValue
                    // (-2147483648, only the sign bit) and the comparison is inverted. Is then
                    // becomes (!(attr<bitwiseCompare>=-2147483648)), matching groups without that
                    // bit, and IsNot becomes the positive test.
                    value = int.MinValue.ToString();
                    revertGroupScope = true;
                }

                // In Ldap, group scope filtering for Any or not Builtin Local excludes Builtin groups
                if (this.Field.DataType == (int)ReportField.FieldType.GroupScope &&
                    Convert.ToInt32(value) == 4)
                {
                    // GroupScope 4 is widened into a conjunction by splicing text into both
                    // halves. With Is, "(" + "&(" + attr + rule + "=" + "4)(!(grouptype" + rule +
                    // "=1))" + ")" yields (&(attr rule=4)(!(grouptype rule=1))), which also
                    // excludes entries with bit 1 of grouptype set. This relies on the Is/IsNot
                    // branches wrapping the text as "(" + fieldName + prefix + "=" + value + ")".
                    value = value + ")(!(grouptype" + bitwiseCompare + "=" + 1 + "))";
                    fieldName = "&(" + fieldName;
                }

                // Setting prefix is what turns the later Is/IsNot equality into a bitwise test for
                // these three fields. The presence, substring and date operators do not use
                // prefix.
                prefix = bitwiseCompare;
            }

            // ManagedBy filter field
            if (this.Field.DataType == (int)ReportField.FieldType.ManagedBy)
            {
                // For these two report types the attribute is forced to managedBy whatever
                // Field.Name holds. Other report types keep Field.Name.
                if (reportTypeId == (int)Report.ReportType.UsersAndGroups ||
                    reportTypeId == (int)Report.ReportType.GroupsAndUsers)
                    fieldName = "managedBy";
            }

            // Condition operators
            switch (this.OperationID)
            {
                // Is and Equals share one branch. Date fields become an inclusive one-day range
                // and everything else a single equality or bitwise test. For a date field other
                // than WhenChanged, a Value that GetDate turns into instant D yields
                // (&(attr>=ft(D))(attr<=ft(D + 1 day - 1 s))), where ft is ToFileTimeUtc applied
                // after ToUniversalTime.
                case (int)FilterOperations.Operations.Is: //is
                case (int)FilterOperations.Operations.Equals: //equals date/value
                    {
                        if (ReportField.UseDateControls(this.Field.DataType))
                        {
                            // Equals operator, full day range
                            DateTime fromDate = Operation.GetDate(this.Value, false, false, false);
                            // toDate lies one day after fromDate, and the upper bound subtracts
                            // one second. When fromDate is a midnight, the range ends at 23:59:59
                            // of that day and the next day is excluded.
                            DateTime toDate = fromDate.AddDays(1);

                            if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                                return "(&("  + fieldName + ">=" + fromDate.ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + toDate.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT) + "))";
                            else
                                return "(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + toDate.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc() + "))";
                        }
                        else
                        {
                            if (!revertGroupScope)
                                return "(" + fieldName + prefix + "=" + value + ")";
                            else
                                return "(!(" + fieldName + prefix + "=" + value + "))"; //Distribution - Grouptype field - no value
                        }
                    }
                // IsNot and NotEquals mirror the branch above with the whole range or test wrapped
                // in (! ...). In the GroupType-zero case the two inversions cancel out and give
                // the positive bitwise test.
                case (int)FilterOperations.Operations.IsNot: //is not
                case (int)FilterOperations.Operations.NotEquals: //not equals date/value
                    {
                        if (ReportField.UseDateControls(this.Field.DataType))
                        {
                            // Not Equals operator, invert day range
                            DateTime fromDate = Operation.GetDate(this.Value, false, false, false);
                            DateTime toDate = fromDate.AddDays(1);

                            if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                                return "(!(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + toDate.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT) + ")))";
                            else
                                return "(!(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + toDate.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc() + ")))";
                        }
                        else
                        {
                            if (!revertGroupScope)
                                return "(!(" + fieldName + prefix + "=" + value + "))";
                            else
                                return "(" + fieldName + prefix + "=" + value + ")"; //Distribution - Grouptype field - no value
                        }

                    }
                // Presence tests use only fieldName: (!(attr=*)) for IsEmpty and (attr=*) for
                // NotEmpty. Value is not read.
                case (int)FilterOperations.Operations.IsEmpty: //is empty
                    return "(!(" + fieldName + "=*))";

                case (int)FilterOperations.Operations.NotEmpty: //is not empty
                    return "(" + fieldName + "=*)";

                // Contains is an exact match for membership fields and a substring match
                // otherwise. For Memberof it also accepts entries whose primaryGroupId equals the
                // value looked up from the DN. The membership-by-kind fields compare the escaped
                // DN exactly, and any other field becomes (attr=*value*).
                case (int)FilterOperations.Operations.Contains: //contains
                    if (this.Field.DataType == (int)ReportField.FieldType.Memberof)
                        return "(|(" + fieldName + "=" + value + ")(primaryGroupId=" + filterUserSid + "))";
                    if (this.Field.DataType == (int)ReportField.FieldType.MemberofDistribution ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofSecurity ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofLocal ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofGlobal ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofUniversal)
                        return "(" + fieldName + "=" + value + ")";
                    return "(" + fieldName + "=*" + value + "*)";

                // NotContains negates each Contains form. For Memberof, both the memberOf equality
                // and the primaryGroupId equality must fail: (&(!...)(!...)).
                case (int)FilterOperations.Operations.NotContains: //not contains
                    if (this.Field.DataType == (int)ReportField.FieldType.Memberof)
                        return "(&(!(" + fieldName + "=" + value + "))(!(primaryGroupId=" + filterUserSid + ")))";
                    if (this.Field.DataType == (int)ReportField.FieldType.MemberofDistribution ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofSecurity ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofLocal ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofGlobal ||
                        this.Field.DataType == (int)ReportField.FieldType.MemberofUniversal)
                        return "(!(" + fieldName + "=" + value + "))";
                    return "(!(" + fieldName + "=*" + value + "*))";

                // Wildcard placement gives starts-with (value*) and ends-with (*value), and the
                // following cases wrap each in (! ...) for the negated operators.
                case (int)FilterOperations.Operations.StartsWith: //starts with
                    return "(" + fieldName + "=" + value + "*)";

                case (int)FilterOperations.Operations.NotStartsWith: //not starts with
                    return "(!(" + fieldName + "=" + value + "*))";

                case (int)FilterOperations.Operations.EndsWith: //ends with
                    return "(" + fieldName + "=*" + value + ")";

                case (int)FilterOperations.Operations.NotEndsWith: //not ends with
                    return "(!(" + fieldName + "=*" + value + "))";

                // Today, Yesterday and Tomorrow share this code. The operation's own GetDate,
                // given an empty value, chooses the start instant, and the range runs to one
                // second before the same time on the following day.
                case (int)FilterOperations.Operations.Today: //equals today
                case (int)FilterOperations.Operations.Yesterday: //equals yesterday
                case (int)FilterOperations.Operations.Tomorrow: //equals tomorrow
                    {
                        DateTime fromDate = Operation.GetDate("", false, false, false);
                        DateTime toDate = fromDate.AddDays(1);

                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + toDate.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT) + "))";
                        else
                            return "(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + toDate.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc() + "))";
                    }

                // PriorYear and BeyondYear are one-sided bounds on the instant GetDate returns for
                // the operation with an empty value. No day range is built, and the bound itself
                // is included through <= or >=.
                case (int)FilterOperations.Operations.PriorYear: //is prior to this year
                    if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                        return "(" + fieldName + "<=" + Operation.GetDate("", false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                    return "(" + fieldName + "<=" + Operation.GetDate("", false, false, false).ToUniversalTime().ToFileTimeUtc() + ")";

                case (int)FilterOperations.Operations.BeyondYear: //is beyond this year
                    if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                        return "(" + fieldName + ">=" + Operation.GetDate("", false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                    return "(" + fieldName + ">=" + Operation.GetDate("", false, false, false).ToUniversalTime().ToFileTimeUtc() + ")";

                // InLast takes its lower bound from GetDate with the second flag true and the day
                // count in Value. Its upper bound is the end of today, Today + 1 day - 1 s.
                case (int)FilterOperations.Operations.InLast: //is last X days
                    {
                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(&(" + fieldName + ">=" + Operation.GetDate(this.Value, true, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + DateTime.Today.AddDays(1).ToUniversalTime().AddSeconds(-1).ToString(DATE_FORMAT) + "))";
                        else
                            return "(&(" + fieldName + ">=" + Operation.GetDate(this.Value, true, false, false).ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + DateTime.Today.AddDays(1).ToUniversalTime().AddSeconds(-1).ToFileTimeUtc() + "))";
                    }

                // InNext runs from today's midnight to one second before the instant GetDate
                // derives from the day count.
                case (int)FilterOperations.Operations.InNext: //is next X days
                    if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                        return "(&(" + fieldName + ">=" + DateTime.Today.ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + Operation.GetDate(this.Value, true, false, false).ToUniversalTime().AddSeconds(-1).ToString(DATE_FORMAT) + "))";
                    else
                        return "(&(" + fieldName + ">=" + DateTime.Today.ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + Operation.GetDate(this.Value, true, false, false).ToUniversalTime().AddSeconds(-1).ToFileTimeUtc() + "))";
                
                // IsBeforeToday ends one second before today's midnight. For file-time fields it
                // adds a lower bound of 1, so entries with a zero value or no value do not match;
                // WhenChanged gets no such bound.
                case (int)FilterOperations.Operations.IsBeforeToday: //is before today
                    if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                        return "(" + fieldName + "<=" + DateTime.Today.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                    else
                        return "(&(" + fieldName + ">=1)(" + fieldName + "<=" + DateTime.Today.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc() + "))";

                // Greater and Less apply only to date fields, as inclusive bounds (>= and <=) at
                // the instant GetDate gives for Value. For any other field type they return an
                // empty string.
                case (int)FilterOperations.Operations.Greater: //is after date
                    if (ReportField.UseDateControls(this.Field.DataType))
                    {
                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(" + fieldName + ">=" + Operation.GetDate(this.Value, false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                        else
                            return "(" + fieldName + ">=" + Operation.GetDate(this.Value, false, false, false).ToUniversalTime().ToFileTimeUtc() + ")";
                    }
                    // Non-date fields with Greater fall out here with no filter; DoLocalFilter's
                    // counter branch is where Greater and Less act on numbers.
                    return "";

                case (int)FilterOperations.Operations.Less: //is before date
                    if (ReportField.UseDateControls(this.Field.DataType))
                    {
                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(" + fieldName + "<=" + Operation.GetDate(this.Value, false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                        else
                            return "(" + fieldName + "<=" + Operation.GetDate(this.Value, false, false, false).ToUniversalTime().ToFileTimeUtc() + ")";
                    }
                    return "";

                // The relative bounds pass true as GetDate's third flag, together with the
                // count;direction text from Value. Like Greater and Less they are inclusive, and
                // they return empty for fields that are not dates.
                case (int)FilterOperations.Operations.GreaterRelative: //is after last X days
                    if (ReportField.UseDateControls(this.Field.DataType))
                    {
                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(" + fieldName + ">=" + Operation.GetDate(this.Value, false, true, false).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                        else
                            return "(" + fieldName + ">=" + Operation.GetDate(this.Value, false, true, false).ToUniversalTime().ToFileTimeUtc() + ")";
                    }
                    return "";

                case (int)FilterOperations.Operations.LessRelative: //is before last X days
                    if (ReportField.UseDateControls(this.Field.DataType))
                    {
                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(" + fieldName + "<=" + Operation.GetDate(this.Value, false, true, false).ToUniversalTime().ToString(DATE_FORMAT) + ")";
                        else
                            return "(" + fieldName + "<=" + Operation.GetDate(this.Value, false, true, false).ToUniversalTime().ToFileTimeUtc() + ")";
                    }
                    return "";

                // Between needs Value to be exactly two ';'-separated dates. The lower bound is
                // the first date's instant and the upper bound the second's, without the one-day
                // extension that Equals uses. A malformed Value is logged and yields an empty
                // string, and a field that is not a date returns empty without logging.
                case (int)FilterOperations.Operations.Between: //is between dates
                    if (ReportField.UseDateControls(this.Field.DataType))
                    {
                        String[] values = this.Value.Split(';');
                        if (values.Length == 2)
                        {
                            if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                                return "(&(" + fieldName + ">=" + Operation.GetDate(values[0], false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + Operation.GetDate(values[1], false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + "))";
                            else
                                return "(&(" + fieldName + ">=" + Operation.GetDate(values[0], false, false, false).ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + Operation.GetDate(values[1], false, false, false).ToUniversalTime().ToFileTimeUtc() + "))";
                        }
                        else
                            Logger.WriteLog("Error processing multi date values. Value = " + this.Value);
                    }
                    return "";

                // NotBetween wraps the same range in (! ...), with the same two-part requirement
                // and the same logging.
                case (int)FilterOperations.Operations.NotBetween: //is not between dates
                    if (ReportField.UseDateControls(this.Field.DataType))
                    {
                        String[] values = this.Value.Split(';');
                        if (values.Length == 2)
                        {
                            if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                                return "(!(&(" + fieldName + ">=" + Operation.GetDate(values[0], false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + Operation.GetDate(values[1], false, false, false).ToUniversalTime().ToString(DATE_FORMAT) + ")))";
                            else
                                return "(!(&(" + fieldName + ">=" + Operation.GetDate(values[0], false, false, false).ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + Operation.GetDate(values[1], false, false, false).ToUniversalTime().ToFileTimeUtc() + ")))";
                        }
                        else
                            Logger.WriteLog("Error processing multi date values. Value = " + this.Value);
                    }
                    return "";

                // ThisMonth takes both bounds from GetDate with a null value; the fourth flag
                // selects the end bound instead of the start. The end is used exactly as returned,
                // with no second subtracted.
                case (int)FilterOperations.Operations.ThisMonth: //is this month
                    {
                        DateTime fromDate = Operation.GetDate(null, false, false, false);
                        DateTime toDate = Operation.GetDate(null, false, false, true);

                        if (this.Field.DataType == (int)ReportField.FieldType.WhenChanged)
                            return "(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToString(DATE_FORMAT) + ")(" + fieldName + "<=" + toDate.ToUniversalTime().ToString(DATE_FORMAT) + "))";
                        else
                            return "(&(" + fieldName + ">=" + fromDate.ToUniversalTime().ToFileTimeUtc() + ")(" + fieldName + "<=" + toDate.ToUniversalTime().ToFileTimeUtc() + "))";
                    }

                // The file-list operators build the filter from a text file named by Value, which
                // is reread on every call. A missing file throws ArgumentException instead of
                // returning an empty filter.
                case (int)FilterOperations.Operations.IsIncludedIn:
                case (int)FilterOperations.Operations.IsNotIncludedIn:
                    {
                        if (File.Exists(this.Value))
                        {
                            bool notIncluded = (this.OperationID == (int)FilterOperations.Operations.IsNotIncludedIn);

                            string filter = string.Empty;
               
                            // Each nonblank line, after leading spaces and quotes and trailing
                            // quotes are trimmed, becomes one escaped equality term; trailing
                            // spaces are kept. With the lines a1 and "b2", IsIncludedIn gives
                            // (|(attr=a1)(attr=b2)) and IsNotIncludedIn gives
                            // (&(!(attr=a1))(!(attr=b2))).
                            foreach (string ln in File.ReadAllLines(this.Value))
                            {
                                string line = ln;
                                if (!string.IsNullOrWhiteSpace(line))
                                {
                                    line = line.TrimStart(new char[] { ' ', '"' }).TrimEnd(new char[] { '"' });

                                    if (!string.IsNullOrWhiteSpace(line))
                                    {
                                        if (notIncluded)
                                            filter += "(!(" + fieldName + "=" + ADHelper.FixLdapSpecialChars(line) + "))";
                                        else
                                            filter += "(" + fieldName + "=" + ADHelper.FixLdapSpecialChars(line) + ")";
                                    }
                                }
                            }

                            // The wrapper is added only when at least one term was produced, so a
                            // file of blank lines returns an empty string. A single term is still
                            // wrapped, for example (|(attr=a1)).
                            if (filter.Length > 0)
                            {
                                if (notIncluded)
                                    filter = "(&" + filter + ")";
                                else
                                    filter = "(|" + filter + ")";
                            }

                            return filter;
                        }
                        else
                            throw new ArgumentException("Cannot open file: " + this.Value + ". Check if files exists or edit filter!");
                    }
            }

            // Operators with no case above produce an empty string, as do the earlier date cases
            // that fall through for fields that are not dates.
            return "";
        }

        /// <summary>
        /// Removes the stored filter with this id through a new DBHelper. No instance is needed,
        /// and no ReportFilter object in memory is changed.
        /// </summary>
        public static void Delete(int filterId)
        {
            DBHelper dbHelper = new DBHelper();
            dbHelper.DeleteReportFilter(filterId);
        }

        /// <summary>
        /// Evaluates one local filter against a fetched record and returns whether the record
        /// passes. Each branch reads the field from record.FieldItems[filter.FieldID] or from a
        /// list on the record, then compares it using filter.Operation.OperatorType, so Field and
        /// Operation must be set.
        /// </summary>
        public static bool DoLocalFilter(ReportRecord record, ReportFilter filter)
        {
            // Starts true, so an operator that a branch's operator switch does not list, and a
            // field type with no branch, both let the record pass. Branches that assign in an
            // if/else (ShortInteger, Member and similar) give false for operators they do not
            // name.
            bool filterValue = true;
            
            // Filter local fields

            switch (filter.Field.DataType)
            {
                // Integer fields need the stored value to be a boxed int for the cast. An empty
                // value fails both Equals and NotEquals, so only the presence operators can match
                // it. For example, stored 5 with Value "5" makes Equals true and NotEquals false.
                case (int)ReportField.FieldType.Integer:
                    switch (filter.Operation.OperatorType)
                    {
                        case FilterOperations.Operations.Equals:
                            if (!String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID])))
                                filterValue = (int)record.FieldItems[filter.FieldID] == int.Parse(filter.Value);
                            else
                                filterValue = false;
                            break;
                        case FilterOperations.Operations.NotEquals:
                            if (!String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID])))
                                filterValue = !((int)record.FieldItems[filter.FieldID] == int.Parse(filter.Value));
                            else
                                filterValue = false;
                            break;
                        case FilterOperations.Operations.IsEmpty:
                            filterValue = String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID]));
                            break;
                        case FilterOperations.Operations.NotEmpty:
                            filterValue = !String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID]));
                            break;
                    }
                    break;
                // Boolean fields mirror the Integer branch with a bool cast and bool.Parse, which
                // accepts "True" and "False" in any letter case.
                case (int)ReportField.FieldType.Boolean:
                    switch (filter.Operation.OperatorType)
                    {
                        case FilterOperations.Operations.Equals:
                            if (!String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID])))
                                filterValue = (bool)record.FieldItems[filter.FieldID] == bool.Parse(filter.Value);
                            else
                                filterValue = false;
                            break;
                        case FilterOperations.Operations.NotEquals:
                            if (!String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID])))
                                filterValue = !((bool)record.FieldItems[filter.FieldID] == bool.Parse(filter.Value));
                            else
                                filterValue = false;
                            break;
                        case FilterOperations.Operations.IsEmpty:
                            filterValue = String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID]));
                            break;
                        case FilterOperations.Operations.NotEmpty:
                            filterValue = !String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID]));
                            break;      
                    }
                    break;

                // All membership-list fields share one operator switch after the list for the
                // field type is picked. A null list counts as empty: it satisfies IsEmpty and
                // NotContains and fails NotEmpty and Contains. Contains compares whole entries
                // with a culture-aware, case-insensitive comparer, not as a substring search.
                case (int)ReportField.FieldType.Memberof:
                case (int)ReportField.FieldType.InheritedMemberof:
                case (int)ReportField.FieldType.MemberofDistribution:
                case (int)ReportField.FieldType.MemberofGlobal:
                case (int)ReportField.FieldType.MemberofLocal:
                case (int)ReportField.FieldType.MemberofSecurity:
                case (int)ReportField.FieldType.MemberofUniversal:
                    {
                        List<String> list = null;
                        switch (filter.Field.DataType)
                        {
                            case (int)ReportField.FieldType.Memberof:
                                list = record.MemberOf;
                                break;
                            case (int)ReportField.FieldType.InheritedMemberof:
                                list = record.InheritedMemberOf;
                                break;
                            case (int)ReportField.FieldType.MemberofDistribution:
                                list = record.MemberOfDistribution;
                                break;
                            case (int)ReportField.FieldType.MemberofLocal:
                                list = record.MemberOfLocal;
                                break;
                            case (int)ReportField.FieldType.MemberofGlobal:
                                list = record.MemberOfGlobal;
                                break;
                            case (int)ReportField.FieldType.MemberofSecurity:
                                list = record.MemberOfSecurity;
                                break;
                            case (int)ReportField.FieldType.MemberofUniversal:
                                list = record.MemberOfUniversal;
                                break;
                        }

                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.IsEmpty:
                                filterValue = (list == null || list.Count == 0);
                                break;
                            case FilterOperations.Operations.NotEmpty:
                                filterValue = (list != null && list.Count > 0);
                                break;
                            case FilterOperations.Operations.Contains:
                                filterValue = (list != null && list.Contains(filter.Value, StringComparer.CurrentCultureIgnoreCase));
                                break;
                            case FilterOperations.Operations.NotContains:
                                filterValue = (list == null || !list.Contains(filter.Value, StringComparer.CurrentCultureIgnoreCase));
                                break;
                        }

                        break;
                    }
                // AllMemberof combines the direct and inherited lists. It is empty only when both
                // are empty, contains the value when either list has it, and does not contain it
                // only when neither list has it.
                case (int)ReportField.FieldType.AllMemberof:
                    switch (filter.Operation.OperatorType)
                    {
                        case FilterOperations.Operations.IsEmpty:
                            filterValue = ((record.InheritedMemberOf == null || record.InheritedMemberOf.Count == 0) &&
                                            (record.MemberOf == null || record.MemberOf.Count == 0));
                            break;
                        case FilterOperations.Operations.NotEmpty:
                            filterValue = ((record.InheritedMemberOf != null && record.InheritedMemberOf.Count > 0) ||
                                            (record.MemberOf != null && record.MemberOf.Count > 0));
                            break;
                        case FilterOperations.Operations.Contains:
                            filterValue = ((record.InheritedMemberOf != null &&
                                            record.InheritedMemberOf.Contains(filter.Value,
                                            StringComparer.CurrentCultureIgnoreCase)) ||
                                            (record.MemberOf != null &&
                                            record.MemberOf.Contains(filter.Value,
                                            StringComparer.CurrentCultureIgnoreCase)));
                            break;
                        case FilterOperations.Operations.NotContains:
                            filterValue = ((record.InheritedMemberOf == null ||
                                            !record.InheritedMemberOf.Contains(filter.Value,
                                            StringComparer.CurrentCultureIgnoreCase)) &&
                                            (record.MemberOf == null ||
                                            !record.MemberOf.Contains(filter.Value,
                                            StringComparer.CurrentCultureIgnoreCase)));
                            break;
                    }
                    break;

                // For short counters, a match passes only with Is and a mismatch only with IsNot,
                // so any other operator fails either way. The stored value must be a boxed short.
                case (int)ReportField.FieldType.ShortInteger:
                case (int)ReportField.FieldType.GPOUserVersion:
                    if ((short)record.FieldItems[filter.FieldID] == short.Parse(filter.Value))
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Is;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.IsNot;
                    break;

                // Passes when the operator is Is and the stored bool equals Value, or when it is
                // IsNot and they differ; any other operator gives false.
                case (int)ReportField.FieldType.HasExternalMembers:
                    filterValue =
                        filter.Operation.OperatorType == FilterOperations.Operations.Is &&
                        (bool)record.FieldItems[filter.FieldID] == bool.Parse(filter.Value)
                        ||
                        filter.Operation.OperatorType == FilterOperations.Operations.IsNot &&
                        !((bool)record.FieldItems[filter.FieldID] == bool.Parse(filter.Value));
                    break;

                // record.Members is searched with ContainsKey, so the match follows whatever key
                // comparer that collection was built with. Presence passes Contains, absence or a
                // null collection passes NotContains, and other operators fail.
                case (int)ReportField.FieldType.Member:
                    if (record.Members != null &&
                        record.Members.ContainsKey(filter.Value))
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Contains;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.NotContains;
                    break;

                case (int)ReportField.FieldType.InheritedMember:
                    if (record.InheritedMembers != null &&
                        record.InheritedMembers.ContainsKey(filter.Value))
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Contains;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.NotContains;
                    break;

                // AllMember looks in the direct members and then the inherited ones; being in
                // either counts as contained.
                case (int)ReportField.FieldType.AllMember:
                    if ((record.Members != null &&
                        record.Members.ContainsKey(filter.Value)) ||
                        (record.InheritedMembers != null &&
                        record.InheritedMembers.ContainsKey(filter.Value)))
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Contains;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.NotContains;
                    break;
                
                // Int Counter local fields
                case (int)ReportField.FieldType.BadPasswordCount:
                case (int)ReportField.FieldType.MemberCount:
                case (int)ReportField.FieldType.ManagedAccountsCount:
                case (int)ReportField.FieldType.ChildCount:
                case (int)ReportField.FieldType.ChildUserCount:
                case (int)ReportField.FieldType.ChildGroupCount:
                case (int)ReportField.FieldType.ChildComputerCount:
                case (int)ReportField.FieldType.AllMemberCount:
                case (int)ReportField.FieldType.MemberofCount:
                    {
                        // Counter types. Members, InheritedMembers, ManagedAccount and MemberOf
                        // are not null-checked here, so a record without them throws. The
                        // FieldType range ChildCount..ChildComputerCount depends on enum
                        // order.
                        int intCounter = 0;
                        // AllMemberCount adds the direct and inherited counts. The Child* types
                        // and BadPasswordCount read the stored field value instead of a list, the
                        // former by an int cast and the latter through Convert.ToInt32, which also
                        // accepts other numeric types.
                        if (filter.Field.DataType == (int)ReportField.FieldType.MemberCount)
                            intCounter = record.Members.Count();
                        else if (filter.Field.DataType == (int)ReportField.FieldType.AllMemberCount)
                            intCounter = record.Members.Count() + record.InheritedMembers.Count();
                        else if (filter.Field.DataType == (int)ReportField.FieldType.ManagedAccountsCount)
                            intCounter = record.ManagedAccount.Count();
                        else if ((filter.Field.DataType >= (int)ReportField.FieldType.ChildCount && filter.Field.DataType <= (int)ReportField.FieldType.ChildComputerCount))
                            intCounter = (int)record.FieldItems[filter.FieldID];
                        else if (filter.Field.DataType == (int)ReportField.FieldType.MemberofCount)
                            intCounter = record.MemberOf.Count();
                        else if (filter.Field.DataType == (int)ReportField.FieldType.BadPasswordCount)
                            intCounter = Convert.ToInt32(record.FieldItems[filter.FieldID]);

                        // Greater and Less are strict comparisons against the parsed Value. For
                        // example, 4 members with Value "3" pass Greater and NotEquals and fail
                        // Less and Equals. Operators not listed leave the record passing.
                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Equals:
                                filterValue = intCounter == int.Parse(filter.Value);
                                break;
                            case FilterOperations.Operations.NotEquals:
                                filterValue = ! (intCounter == int.Parse(filter.Value));
                                break;
                            case FilterOperations.Operations.Greater:
                                filterValue = intCounter > int.Parse(filter.Value);
                                break;
                            case FilterOperations.Operations.Less:
                                filterValue = intCounter < int.Parse(filter.Value);
                                break;
                        }
                        break;
                    }

                // Strng field local filters
                case (int)ReportField.FieldType.PrimaryGroup: /* Primary Group DN */
                    {
                        // For the primary group, the filter DN is reformatted with ProcessDN and
                        // Options.DNFormat, then both sides are lowercased and compared exactly.
                        // Only Is and IsNot decide; other operators pass.
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        string filterValue2 = ADHelper.ProcessDN(filter.Value, Options.DNFormat);

                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(filterValue2.ToLower());
                                break;
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(filterValue2.ToLower());
                                break;
                        }
                        break;
                    }
                // DN-like string fields compare lowercased text. ManagedBy, MailboxServer and
                // ForwardTo first pass the filter DN through ProcessDN with Options.DNFormat,
                // while DistinguishedName and DistinguishedNameList compare Value as it was
                // entered.
                case (int)ReportField.FieldType.DistinguishedName:
                case (int)ReportField.FieldType.DistinguishedNameList:
                case (int)ReportField.FieldType.ManagedBy:
                case (int)ReportField.FieldType.MailboxServer:
                case (int)ReportField.FieldType.ForwardTo:
                    {
                        // Our friend - string equals cnd...
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        string filterValue2 = filter.Value;
                        if (filter.Field.DataType == (int)ReportField.FieldType.ManagedBy || 
                            filter.Field.DataType == (int)ReportField.FieldType.MailboxServer || 
                            filter.Field.DataType == (int)ReportField.FieldType.ForwardTo)
                            filterValue2 = ADHelper.ProcessDN(filter.Value, Options.DNFormat);

                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(filterValue2.ToLower());
                                break;
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(filterValue2.ToLower());
                                break;
                            case FilterOperations.Operations.IsEmpty:
                                filterValue = String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID]));
                                break;
                            case FilterOperations.Operations.NotEmpty:
                                filterValue = !String.IsNullOrEmpty(Convert.ToString(record.FieldItems[filter.FieldID]));
                                break;
                        }
                        break;
                    }

                // For these text fields the stored value is cast to string and lowercased once,
                // and every comparison lowercases the filter side, so matching ignores case under
                // the current culture.
                case (int)ReportField.FieldType.Name: /* Name */
                case (int)ReportField.FieldType.SamAccountType:
                case (int)ReportField.FieldType.LastLogonDomainController:
                case (int)ReportField.FieldType.ManagerAccountType:
                case (int)ReportField.FieldType.ManagerDescription:
                case (int)ReportField.FieldType.GPOLinkedObjects:
                case (int)ReportField.FieldType.GPOLinkedSites:
                case (int)ReportField.FieldType.GPOLinkedOUs:
                case (int)ReportField.FieldType.GPOLinkedDomains:
                case (int)ReportField.FieldType.Sid:

                case (int)ReportField.FieldType.IPv4Address:
                case (int)ReportField.FieldType.IPv6Address:
                case (int)ReportField.FieldType.RdsProfilePath:
                case (int)ReportField.FieldType.RdsHomeFolder:

                    {
                        // This are all string fields, not mandatory - not case sensitive
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        // The date-style operators have empty cases here and leave the record
                        // passing, as do operators that are not listed.
                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Today:
                                break;
                            case FilterOperations.Operations.Yesterday:
                                break;
                            case FilterOperations.Operations.Tomorrow:
                                break;
                            case FilterOperations.Operations.PriorYear:
                                break;
                            case FilterOperations.Operations.BeyondYear:
                                break;
                            case FilterOperations.Operations.Last7:
                                break;
                            case FilterOperations.Operations.Last30:
                                break;
                            case FilterOperations.Operations.Last60:
                                break;
                            case FilterOperations.Operations.Last90:
                                break;
                            case FilterOperations.Operations.Equals:
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.NotEquals:
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.IsEmpty:
                                filterValue = String.IsNullOrEmpty(fieldValue);
                                break;
                            case FilterOperations.Operations.NotEmpty:
                                filterValue = !String.IsNullOrEmpty(fieldValue);
                                break;
                            case FilterOperations.Operations.Contains:
                                filterValue = fieldValue.Contains(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.NotContains:
                                filterValue = !fieldValue.Contains(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.StartsWith:
                                filterValue = fieldValue.StartsWith(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.NotStartsWith:
                                filterValue = !fieldValue.StartsWith(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.EndsWith:
                                filterValue = fieldValue.EndsWith(filter.Value.ToLower());
                                break;
                            case FilterOperations.Operations.NotEndsWith:
                                filterValue = !fieldValue.EndsWith(filter.Value.ToLower());
                                break;
                            // In the length checks, an empty value counts as shorter than any
                            // length and never as longer. For example, "abcd" with Value "5"
                            // passes IsShorterThan, and with Value "3" it passes IsLongerThan.
                            case FilterOperations.Operations.IsShorterThan:
                                filterValue = String.IsNullOrEmpty(fieldValue) || (fieldValue.Length < Convert.ToInt32(filter.Value));
                                break;
                            case FilterOperations.Operations.IsLongerThan:
                                filterValue = !String.IsNullOrEmpty(fieldValue) && (fieldValue.Length > Convert.ToInt32(filter.Value));
                                break;
                            case FilterOperations.Operations.IsIncludedIn:
                            case FilterOperations.Operations.IsNotIncludedIn:
                                {
                                    // The line set is built once per filter instance on first use
                                    // and reused for every later record, so changes to the file
                                    // during a run are not seen. Lines are trimmed as in
                                    // GetLdapFilter and stored lowercased, and duplicates collapse
                                    // in the HashSet.
                                    if (filter.fileFilterValues == null && File.Exists(filter.Value))
                                    {
                                        filter.fileFilterValues = new HashSet<string>();

                                        foreach (string ln in File.ReadAllLines(filter.Value))
                                        {
                                            string line = ln;
                                            if (!string.IsNullOrWhiteSpace(line))
                                            {
                                                line = line.TrimStart(new char[] { ' ', '"' }).TrimEnd(new char[] { '"' });

                                                if (!string.IsNullOrWhiteSpace(line))
                                                    filter.fileFilterValues.Add(line.ToLower());
                                            }
                                        }
                                    }

                                    // Matching compares the whole lowercased field value with a
                                    // line. The HashSet uses the default ordinal comparer, which
                                    // is why both sides are lowercased.
                                    if (filter.Operation.OperatorType == FilterOperations.Operations.IsNotIncludedIn)
                                        filterValue = !filter.fileFilterValues.Contains(fieldValue);
                                    else
                                        filterValue = filter.fileFilterValues.Contains(fieldValue);
                                    break;
                                }                         
                        }
                        break;
                    }

                // Managed accounts use a culture-aware, case-insensitive lookup of whole entries.
                // Presence passes Contains, absence or a null list passes NotContains, and other
                // operators fail.
                case (int)ReportField.FieldType.ManagedAccounts:
                    if (record.ManagedAccount != null &&
                        record.ManagedAccount.Contains(filter.Value,
                        StringComparer.CurrentCultureIgnoreCase))
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Contains;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.NotContains;

                    break;

                // These boolean fields use Equals/NotEquals, not Is/IsNot: equal values pass only
                // Equals and differing values only NotEquals. Value goes through
                // Convert.ToBoolean, and the stored value must be a boxed bool.
                case (int)ReportField.FieldType.OwaEnabled:
                case (int)ReportField.FieldType.Pop3Enabled:
                case (int)ReportField.FieldType.Imap4Enabled:
                case (int)ReportField.FieldType.MapiEnabled:
                case (int)ReportField.FieldType.HasPhoto:
                case (int)ReportField.FieldType.HasLinkedGPO:
                case (int)ReportField.FieldType.ExchangeOMA:
                case (int)ReportField.FieldType.EmailAddressPolicyEnabled:
                    if (Convert.ToBoolean(filter.Value) == (bool)record.FieldItems[filter.FieldID])
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Equals;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.NotEquals;
                    break;

                case (int)ReportField.FieldType.FileTimeDate:
                case (int)ReportField.FieldType.WhenChanged:                /* Modified Date */
                case (int)ReportField.FieldType.LastLogon:
                case (int)ReportField.FieldType.AccountExpireDate:
                case (int)ReportField.FieldType.BadPasswordTime:
                case (int)ReportField.FieldType.PasswordExpiryDate:
                    {
                        // For date fields, an empty stored value becomes DateTime.MinValue, so it
                        // compares as earlier than any real date; only IsEmpty and NotEmpty look
                        // at emptiness directly. A first switch parses the operand, then a second
                        // compares calendar dates (.Date), ignoring the time of day.
                        object val = record.FieldItems[filter.FieldID];
                        DateTime fieldValue = DateTime.MinValue;
                        DateTime filterValue1 = DateTime.MinValue;

                        if (!String.IsNullOrEmpty(Convert.ToString(val)))
                            fieldValue = (DateTime)record.FieldItems[filter.FieldID];

                        DateTime filterValue2 = DateTime.MinValue;
                        DateTime filterValue3 = DateTime.MinValue;
                        DateTime fieldValue3 = DateTime.MinValue;
                        // Parsing is skipped when Value is empty, leaving every operand date at
                        // MinValue. InLast and InNext parse their day count later, and every other
                        // operator with a non-empty Value reaches the default, so its Value must
                        // be text DateTime.Parse accepts.
                        if (!String.IsNullOrEmpty(filter.Value))
                            switch (filter.Operation.OperatorType)
                            {
                                case FilterOperations.Operations.Between:
                                case FilterOperations.Operations.NotBetween:
                                    String[] values = filter.Value.Split(';');
                                    if (values.Length == 2)
                                    {
                                        filterValue2 = DateTime.Parse(values[0]);
                                        filterValue3 = DateTime.Parse(values[1]);
                                    }
                                    else
                                    {
                                        Logger.WriteLog("Error processing multi date values. Value = " + filter.Value);
                                        filterValue = true;
                                    }
                                    break;
                                // Relative operands read as count;direction. "10;AFTER" sets the
                                // reference to Today + 10 days, and any other direction, such as
                                // "10;BEFORE", sets it to Today - 10 days. A malformed operand is
                                // logged.
                                case FilterOperations.Operations.GreaterRelative:
                                case FilterOperations.Operations.LessRelative:
                                    values = filter.Value.Split(';');
                                    if (values.Length == 2)
                                    {
                                        int numberOfDays = Convert.ToInt32(values[0]);
                                        if (values[1] == "AFTER")
                                            fieldValue3 = DateTime.Today.AddDays(numberOfDays);
                                        else
                                            fieldValue3 = DateTime.Today.AddDays(0 - numberOfDays);
                                    }
                                    else
                                    {
                                        Logger.WriteLog("Error processing relative date values. Value = " + filter.Value);
                                        filterValue = true;
                                    }
                                    break;
                                case FilterOperations.Operations.InNext:
                                case FilterOperations.Operations.InLast:
                                    break;

                                default:
                                    filterValue1 = DateTime.Parse(filter.Value);
                                    break;
                            }

                        DateTime now;
                        DateTime s;
                        DateTime e;

                        switch (filter.Operation.OperatorType)
                        {
                            // Text operators and the fixed-window operators have no date meaning
                            // here and leave the record passing.
                            case FilterOperations.Operations.Contains:
                            case FilterOperations.Operations.NotContains:
                            case FilterOperations.Operations.StartsWith:
                            case FilterOperations.Operations.NotStartsWith:
                            case FilterOperations.Operations.EndsWith:
                            case FilterOperations.Operations.NotEndsWith:
                            case FilterOperations.Operations.Last7:
                            case FilterOperations.Operations.Last30:
                            case FilterOperations.Operations.Last60:
                            case FilterOperations.Operations.Last90:
                            case FilterOperations.Operations.Is:
                            case FilterOperations.Operations.IsNot:
                            case FilterOperations.Operations.Next7:
                            case FilterOperations.Operations.Next30:
                            case FilterOperations.Operations.Next60:
                            case FilterOperations.Operations.Next90:
                                
                                break;
                            // Equals, NotEquals, Greater and Less compare whole days, so a stored
                            // time late in the day still equals its date. Greater and Less are
                            // strict.
                            case FilterOperations.Operations.Equals:
                                filterValue = fieldValue.Date.Equals(filterValue1.Date);
                                break;
                            case FilterOperations.Operations.NotEquals:
                                filterValue = !fieldValue.Date.Equals(filterValue1.Date);
                                break;
                            case FilterOperations.Operations.Greater:
                                filterValue = fieldValue.Date > filterValue1.Date;
                                break;
                            case FilterOperations.Operations.Less:
                                filterValue = fieldValue.Date < filterValue1.Date;
                                break;
                            // Between includes both end days. NotBetween is its exact complement:
                            // strictly before the first day or after the second.
                            case FilterOperations.Operations.Between:
                                filterValue = fieldValue.Date >= filterValue2.Date && fieldValue.Date <= filterValue3.Date;
                                break;
                            case FilterOperations.Operations.NotBetween:
                                filterValue = fieldValue.Date < filterValue2.Date || fieldValue.Date > filterValue3.Date;
                                break;
                            // GreaterRelative and LessRelative are strict: with "10;BEFORE", a
                            // date exactly ten days ago passes neither.
                            case FilterOperations.Operations.GreaterRelative:
                                filterValue = fieldValue.Date > fieldValue3.Date;
                                break;
                            case FilterOperations.Operations.LessRelative:
                                filterValue = fieldValue.Date < fieldValue3.Date;
                                break;
                            case FilterOperations.Operations.IsEmpty:
                                filterValue = String.IsNullOrEmpty(Convert.ToString(val));
                                break;
                            case FilterOperations.Operations.NotEmpty:
                                filterValue = !String.IsNullOrEmpty(Convert.ToString(val));
                                break;
                            case FilterOperations.Operations.Today:
                                filterValue = fieldValue.Date.Equals(DateTime.Today.Date);
                                break;
                            case FilterOperations.Operations.IsBeforeToday:
                                filterValue = fieldValue.Date < DateTime.Today.Date;
                                break;
                            case FilterOperations.Operations.Yesterday:
                                filterValue = fieldValue.Date.Equals(DateTime.Today.AddDays(-1).Date);
                                break;
                            case FilterOperations.Operations.Tomorrow:
                                filterValue = fieldValue.Date.Equals(DateTime.Today.AddDays(+1).Date);
                                break;
                            // PriorYear accepts dates on or before the last day of last year and
                            // excludes an empty value (MinValue). BeyondYear mirrors it from the
                            // first day of next year and excludes only MaxValue, because an empty
                            // value is MinValue and already fails that bound.
                            case FilterOperations.Operations.PriorYear:
                                filterValue = fieldValue.Date <= new DateTime(DateTime.Today.AddYears(-1).Year, 12, 31).Date && fieldValue != DateTime.MinValue;
                                break;
                            case FilterOperations.Operations.BeyondYear:
                                filterValue = fieldValue.Date >= new DateTime(DateTime.Today.AddYears(+1).Year, 1, 1).Date && fieldValue != DateTime.MaxValue;
                                break;
                            // InLast and InNext include both today and the boundary day. For
                            // example, InLast with Value "7" accepts dates from Today - 7 through
                            // Today, eight calendar days, and InNext with "7" accepts Today
                            // through Today + 7.
                            case FilterOperations.Operations.InLast:
                                filterValue = fieldValue.Date >= DateTime.Today.AddDays(-Convert.ToInt32(filter.Value)).Date &&
                                                fieldValue.Date <= DateTime.Today.Date;
                                break;
                            case FilterOperations.Operations.InNext:
                                filterValue = fieldValue.Date <= DateTime.Today.AddDays(Convert.ToInt32(filter.Value)).Date &&
                                                fieldValue.Date >= DateTime.Today.Date;
                                break;
                            // The current month runs from its first day to the day before the
                            // first of next month, which works for months of any length.
                            case FilterOperations.Operations.ThisMonth:
                                now = DateTime.Today;
                                s = new DateTime(now.Year, now.Month, 1);
                                e = s.AddMonths(1).AddDays(-1);
                                filterValue = fieldValue.Date >= s.Date && fieldValue.Date <= e.Date;
                                break;
                        }
                        break;
                    }

                // A case-insensitive ordinal substring test on the stored text. Contains passes
                // when the value is found, and every other operator is treated as not-contains.
                case (int)ReportField.FieldType.LinkedGPOs:
                    {
                        if (filter.Operation.OperatorType == FilterOperations.Operations.Contains)
                            filterValue = ((string)record.FieldItems[filter.FieldID]).IndexOf(filter.Value, StringComparison.OrdinalIgnoreCase) >= 0;
                        else
                            filterValue = ((string)record.FieldItems[filter.FieldID]).IndexOf(filter.Value, StringComparison.OrdinalIgnoreCase) < 0;
                        break;
                    }

                // Exact, case-sensitive string equality: a match passes only Equals and a mismatch
                // only NotEquals.
                case (int)ReportField.FieldType.NetworkAccessPermission:
                    if ((string)record.FieldItems[filter.FieldID] == filter.Value)
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.Equals;
                    else
                        filterValue = filter.Operation.OperatorType == FilterOperations.Operations.NotEquals;
                    break;

                // Flag and state booleans compare the stored bool with Value and do not consult
                // the operator, as GetLdapFilter does for the flag range and its special boolean
                // fields.
                case (int)ReportField.FieldType.LogonScript:
                case (int)ReportField.FieldType.AccountDisabled:
                case (int)ReportField.FieldType.HomedirRequired:
                case (int)ReportField.FieldType.Lockout:
                case (int)ReportField.FieldType.PasswordNotRequired:
                case (int)ReportField.FieldType.PasswordCantChange:
                case (int)ReportField.FieldType.PwdEncryptedText:
                case (int)ReportField.FieldType.DuplicateAccount:
                case (int)ReportField.FieldType.InterdomainTrustAccount:
                case (int)ReportField.FieldType.WorkstationTrustAccount:
                case (int)ReportField.FieldType.ServerTrustAccount:
                case (int)ReportField.FieldType.PasswordDoesntExpire:
                case (int)ReportField.FieldType.SmartcardRequired:
                case (int)ReportField.FieldType.TrustedForDelegation:
                case (int)ReportField.FieldType.NotDelegated:
                case (int)ReportField.FieldType.UseDESOnly:
                case (int)ReportField.FieldType.PreauthNotRequired:
                case (int)ReportField.FieldType.PasswordExpired:
                case (int)ReportField.FieldType.TrustedToAuthForDelegation:

                case (int)ReportField.FieldType.MustChangePassword:
                case (int)ReportField.FieldType.MembersOfDomainControllers:
                case (int)ReportField.FieldType.MembersOfDomainUsers:
                case (int)ReportField.FieldType.MembersOfDomainGuests:
                case (int)ReportField.FieldType.HasGroupMemberships:
                case (int)ReportField.FieldType.ProtectedFromDeletion:
                case (int)ReportField.FieldType.NeverExpires:
                case (int)ReportField.FieldType.AcceptMessagesFromEveryone:
               
                    filterValue = Convert.ToBoolean(filter.Value) == (bool)record.FieldItems[filter.FieldID];
                    break;

                // Containers
                case (int)ReportField.FieldType.Container:
                    {
                        // Container, Parent and OU each read a precomputed DN from ExtraFieldItems
                        // under their own key and test it as a suffix through FilterParent. A
                        // record without the key fails the filter whatever the operator.
                        if (record.ExtraFieldItems.ContainsKey("distinguishedname_container"))
                            filterValue = FilterParent(((string)record.ExtraFieldItems["distinguishedname_container"]).ToLower(),
                                                        filter.Value, filter.Operation.OperatorType);
                        else
                            filterValue = false;
                        break;
                    }

                // Parent OU
                case (int)ReportField.FieldType.Parent:
                    {
                        if (record.ExtraFieldItems.ContainsKey("distinguishedname_parent"))
                            filterValue = FilterParent(((string)record.ExtraFieldItems["distinguishedname_parent"]).ToLower(),
                                                        filter.Value, filter.Operation.OperatorType);
                        else
                            filterValue = false;
                        break;
                    }
                // OU filter
                case (int)ReportField.FieldType.OU:
                    {
                        if (record.ExtraFieldItems.ContainsKey("distinguishedname_ou"))
                            filterValue = FilterParent(((string)record.ExtraFieldItems["distinguishedname_ou"]).ToLower(),
                                                        filter.Value, filter.Operation.OperatorType);
                        else
                            filterValue = false;
                        break;
                    }

                // For coded fields the stored value is display text, so the numeric Value is first
                // turned into the same text through the ReportField mapping (GetGroupType here,
                // then GetSysFlag, GetGPOState and GetGroupScope below). Both sides are compared
                // lowercased; only Is and IsNot decide, and other operators pass.
                case (int)ReportField.FieldType.GroupType:
                    {
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(ReportField.GetGroupType(Convert.ToInt64(filter.Value)).ToLower());
                                break;
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(ReportField.GetGroupType(Convert.ToInt64(filter.Value)).ToLower());
                                break;
                        }
                        break;
                    }

                case (int)ReportField.FieldType.SystemFlag:
                    {
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(ReportField.GetSysFlag(Convert.ToInt64(filter.Value)).ToLower());
                                break;
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(ReportField.GetSysFlag(Convert.ToInt64(filter.Value)).ToLower());
                                break;
                        }
                        break;
                    }

                case (int)ReportField.FieldType.GPOState:
                    {
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(ReportField.GetGPOState(Convert.ToInt32(filter.Value)).ToLower());
                                break;
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(ReportField.GetGPOState(Convert.ToInt32(filter.Value)).ToLower());
                                break;
                        }
                        break;
                    }

                case (int)ReportField.FieldType.GroupScope:
                    {
                        string fieldValue = (string)record.FieldItems[filter.FieldID];
                        fieldValue = fieldValue.ToLower();
                        switch (filter.Operation.OperatorType)
                        {
                            case FilterOperations.Operations.Is:
                                filterValue = fieldValue.Equals(ReportField.GetGroupScope(Convert.ToInt32(filter.Value)).ToLower());
                                break;
                            case FilterOperations.Operations.IsNot:
                                filterValue = !fieldValue.Equals(ReportField.GetGroupScope(Convert.ToInt32(filter.Value)).ToLower());
                                break;
                        }
                        break;
                    }

                // ObjectType evaluates only Is, with a case-sensitive ordinal comparison of the
                // stored text and Value; every other operator passes.
                case (int)ReportField.FieldType.ObjectType:
                    switch (filter.Operation.OperatorType)
                    {
                        case FilterOperations.Operations.Is:
                            filterValue = ((string)record.FieldItems[filter.FieldID]).Equals(filter.Value);
                            break;
                    }
                    break;

                // Field types without a branch are logged and pass, so such a filter keeps every
                // record.
                default:
                    Logger.WriteLog("Oops! No local filter for this field type. DataType = " + filter.Field.DataType + ", Description = " + filter.Field.Descripton);
                    break;
            }

            return filterValue;
        }

        /// <summary>
        /// Tests whether a DN ends with the lowercased filter DN, so a record anywhere beneath the
        /// filter container matches. The callers pass parentValue already lowercased. For example,
        /// parent "ou=a,ou=b,dc=x" with filter "OU=B,DC=X" passes Is.
        /// </summary>
        private static bool FilterParent(string parentValue, string filterValue, FilterOperations.Operations filterOp)
        {
            switch (filterOp)
            {
                case FilterOperations.Operations.Is:
                    return parentValue.EndsWith(filterValue.ToLower());
                case FilterOperations.Operations.IsNot:
                    return !parentValue.EndsWith(filterValue.ToLower());
            }

            // Operators other than Is and IsNot return false here, whereas DoLocalFilter's own
            // default for unlisted operators is true.
            return false;
        }
    }

}
