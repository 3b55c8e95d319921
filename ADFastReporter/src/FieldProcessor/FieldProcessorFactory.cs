/*
 * Maps each FieldDataTypes value to the IFieldProcessor that turns a directory search result into
 * a report value, so a caller looks up a processor by the field's data type and then calls it. The
 * constructor fills the map once, and GetProcessor only reads it. Every registration below creates
 * its own instance, so data types that share a processor class still get separate objects. Any
 * state such a processor keeps, like the GPOFieldProcessor link caches, is therefore shared only
 * by fields of the same data type and lasts as long as this factory.
 */
using System.Collections.Generic;
using ADFastReporter.Core;
using ADFastReporter.FieldProcessor;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.FieldProcessor;

/// <summary>
/// One factory serves any number of lookups; since processors are created once here and reused, a
/// processor that caches data keeps it across every record read through this factory.
/// </summary>
public class FieldProcessorFactory
{
    /// <summary>
    /// Keyed by data type; the indexer assignments below overwrite rather than throw, so if the
    /// same key were assigned twice the later processor would silently win.
    /// </summary>
    private readonly Dictionary<FieldDataTypes, IFieldProcessor> _processors = new();

    /// <summary>
    /// All registrations run eagerly in the constructor, so every processor exists before the first
    /// lookup, whether or not a report uses its data type.
    /// </summary>
    public FieldProcessorFactory(ILogger<Generator> logger)
    {
        _processors[FieldDataTypes.STRING_TYPE] = new StringFieldProcessor();
        // The NIS2 migration stores its plain text attributes (employeeType, extensionAttribute1,
        // info) with DataType 0, which names no data type; they are read as strings.
        _processors[(FieldDataTypes)0] = new StringFieldProcessor();
        // CANONICAL_NAME gets the same string processor as STRING_TYPE, so no conversion of its
        // own is applied here.
        _processors[FieldDataTypes.CANONICAL_NAME] = new StringFieldProcessor();
        _processors[FieldDataTypes.INT_TYPE] = new IntFieldProcessor();
        _processors[FieldDataTypes.BOOL_TYPE] = new BoolFieldProcessor();
        _processors[FieldDataTypes.DATE_TYPE] = new DateFieldProcessor();
        _processors[FieldDataTypes.ADDATE_TYPE] = new ADDateFieldProcessor();
        _processors[FieldDataTypes.SAMACC_TYPE] = new SamAccFieldProcessor();
        _processors[FieldDataTypes.SID_TYPE] = new SidFieldProcessor();
        _processors[FieldDataTypes.PRGROUP_TYPE] = new PrimaryGroupFieldProcessor();
        // IS_DC, IS_DOMAIN_USER and IS_DOMAIN_GUEST reuse the primary group processor class with
        // no constructor argument, so any difference between them can only come from the field
        // passed to GetValue.
        _processors[FieldDataTypes.IS_DC] = new PrimaryGroupFieldProcessor();
        _processors[FieldDataTypes.IS_DOMAIN_USER] = new PrimaryGroupFieldProcessor();
        _processors[FieldDataTypes.IS_DOMAIN_GUEST] = new PrimaryGroupFieldProcessor();
        _processors[FieldDataTypes.DN_TYPE] = new DnFieldProcessor();
        _processors[FieldDataTypes.MULTI_DN_TYPE] = new MultiDnFieldProcessor();
        _processors[FieldDataTypes.OBJCLASS_TYPE] = new ObjClassFieldProcessor();
        _processors[FieldDataTypes.MEMBER_DIRECT] = new MembershipsDirect12FieldProcessor();
        _processors[FieldDataTypes.HAVE_EXTERNAL_MEMBERS] = new HaveExternalMembersFieldProcessor();
        _processors[FieldDataTypes.ENC_TYPE] = new EncryptFieldProcessor();
        _processors[FieldDataTypes.GROUP_TYPE] = new GroupTypeFieldProcessor();
        _processors[FieldDataTypes.SYSFLAG_TYPE] = new SysFlagFieldProcessor();
        _processors[FieldDataTypes.VERSION_TYPE_PC] = new VersionTypePcFieldProcessor();
        _processors[FieldDataTypes.VERSION_TYPE_USER] = new VersionTypeUserFieldProcessor();
        _processors[FieldDataTypes.GPOSTATE_TYPE] = new GpoStateFieldProcessor();
        // Each user account control flag from SCRIPT down to
        // TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION gets a separate UserAccountControlFieldProcessor;
        // the flag to test is not handed to the constructor, so it must come from the field at
        // call time.
        _processors[FieldDataTypes.SCRIPT] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.ACCOUNTDISABLE] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.HOMEDIR_REQUIRED] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.LOCKOUT] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.PASSWD_NOTREQD] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.PASSWD_CANT_CHANGE] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.ENCRYPTED_TEXT_PASSWORD_ALLOWED] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.TEMP_DUPLICATE_ACCOUNT] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.INTERDOMAIN_TRUST_ACCOUNT] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.WORKSTATION_TRUST_ACCOUNT] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.SERVER_TRUST_ACCOUNT] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.DONT_EXPIRE_PASSWD] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.SMARTCARD_REQUIRED] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.TRUSTED_FOR_DELEGATION] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.NOT_DELEGATED] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.USE_DES_KEY_ONLY] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.DONT_REQUIRE_PREAUTH] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.PASSWORD_EXPIRED] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION] = new UserAccountControlFieldProcessor();
        _processors[FieldDataTypes.GROUP_SCOPE] = new GroupScopeFieldProcessor();
        _processors[FieldDataTypes.MEMBER_INHERITED] = new MembershipsInherited43FieldProcessor();
        _processors[FieldDataTypes.MEMBER_ALL] = new MembershipsAll44FieldProcessor();
        // The five membership kinds share one processor class, told apart in the same way, through
        // the field given to GetValue.
        _processors[FieldDataTypes.MEMBER_SECURITY] = new MembershipsByGroupFieldProcessor();
        _processors[FieldDataTypes.MEMBER_DISTRIBUTION] = new MembershipsByGroupFieldProcessor();
        _processors[FieldDataTypes.MEMBER_DOMAIN_LOCAL] = new MembershipsByGroupFieldProcessor();
        _processors[FieldDataTypes.MEMBER_GLOBAL] = new MembershipsByGroupFieldProcessor();
        _processors[FieldDataTypes.MEMBER_UNIVERSAL] = new MembershipsByGroupFieldProcessor();
        _processors[FieldDataTypes.LAST_LOGON_DC] = new LastLogonDCFieldProcessor();
        // LastLogonFieldProcessor is the only processor here built with an argument; it receives
        // the logger passed to this factory, and no other registration uses it.
        _processors[FieldDataTypes.LAST_LOGON] = new LastLogonFieldProcessor(logger);
        _processors[FieldDataTypes.BAD_PWD_TIME] = new BadPwdTimeFieldProcessor();
        _processors[FieldDataTypes.BAD_PWD_COUNT] = new BadPwdCountFieldProcessor();
        _processors[FieldDataTypes.GROUP_MEMBERS] = new MembersDirect55FieldProcessor();
        _processors[FieldDataTypes.GROUP_MEMBERS_INHERITED] = new MembersInherited56FieldProcessor();
        _processors[FieldDataTypes.GROUP_MEMBERS_ALL] = new MembersAll57FieldProcessor();
        _processors[FieldDataTypes.GROUP_MEMBERS_COUNT] = new MembersDirectCountFieldProcessor();
        _processors[FieldDataTypes.GROUP_MEMBERS_ALL_COUNT] = new MembersAllCountFieldProcessor();
        _processors[FieldDataTypes.MANAGER_ACC_TYPE] = new ManagerFieldProcessor();
        _processors[FieldDataTypes.MANAGER_DESC] = new ManagerFieldProcessor();
        _processors[FieldDataTypes.MANAGER] = new ManagerFieldProcessor();
        _processors[FieldDataTypes.MANAGED_ACC_COUNT] = new ManagedAccountsFieldProcessor();
        _processors[FieldDataTypes.MANAGED_ACC] = new ManagedAccountsFieldProcessor();
        // Twelve Exchange data types, from EXCH_OBJECT_TYPE to EXC_RCP_DSP_TYPE, each get their
        // own ExchangeFieldProcessor instance.
        _processors[FieldDataTypes.EXCH_OBJECT_TYPE] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXCH_OWA] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXCH_IMAP4] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXCH_POP3] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXCH_MAPI] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.OMA_STATE] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXC_POL_EXC] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXCH_ALT_RECP] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXCH_SERVER] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.ACCEPT_MSG_EVERYONE] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXC_RCP_TYPE_DET] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.EXC_RCP_DSP_TYPE] = new ExchangeFieldProcessor();
        _processors[FieldDataTypes.PASS_EXPIRE] = new PwdExpireFieldProcessor();
        _processors[FieldDataTypes.ACC_EXPIRE_DAYS] = new AccountExpireDaysFieldProcessor();
        _processors[FieldDataTypes.ACC_EXPIRE] = new AccountExpireFieldProcessor();
        _processors[FieldDataTypes.HAS_PHOTO] = new HasPhotoFieldProcessor();
        // Six GPO data types get separate GPOFieldProcessor objects; because that class fills its
        // site, OU and domain caches per instance, a report using both GPO_LINKED_SITES and
        // GPO_LINKED_OBJECTS queries the sites once for each of the two instances.
        _processors[FieldDataTypes.HAS_GPO] = new GPOFieldProcessor();
        _processors[FieldDataTypes.GPO_LINKED] = new GPOFieldProcessor();
        _processors[FieldDataTypes.GPO_LINKED_OBJECTS] = new GPOFieldProcessor();
        _processors[FieldDataTypes.GPO_LINKED_SITES] = new GPOFieldProcessor();
        _processors[FieldDataTypes.GPO_LINKED_OU] = new GPOFieldProcessor();
        _processors[FieldDataTypes.GPO_LINKED_DOMAIN] = new GPOFieldProcessor();
        // The four child count types share one class, with separate instances per type.
        _processors[FieldDataTypes.CHILD_COUNT] = new ChildObjectsFieldProcessor();
        _processors[FieldDataTypes.CHILD_COUNT_GROUP] = new ChildObjectsFieldProcessor();
        _processors[FieldDataTypes.CHILD_COUNT_PC] = new ChildObjectsFieldProcessor();
        _processors[FieldDataTypes.CHILD_COUNT_USER] = new ChildObjectsFieldProcessor();
        _processors[FieldDataTypes.DIAL_IN] = new DialInFieldProcessor();
        _processors[FieldDataTypes.MUST_CHANGE_PWD_NEXT_LGN] = new MustChangePwdNextLogonFieldProcessor();
        _processors[FieldDataTypes.GROUP_MEMBERSHIP_COUNT] = new MembershipsDirectCountFieldProcessor();
        _processors[FieldDataTypes.HAVE_GROUP_MEMBERSHIPS] = new HaveGroupMembershipsFieldProcessor();
        _processors[FieldDataTypes.PROTECTED_FROM_DELETION] = new ProtectedFromDeletionFieldProcessor();
        _processors[FieldDataTypes.ACCOUNT_NEVER_EXPIRES] = new AccountNeverExpiresFieldProcessor();
        // IPv4 and IPv6 share one processor class; the field passed in decides which address is
        // produced.
        _processors[FieldDataTypes.IP_V4] = new IPFieldProcessor();
        _processors[FieldDataTypes.IP_V6] = new IPFieldProcessor();
        // Four parent variants share ParentFieldProcessor, again distinguished only through the
        // field.
        _processors[FieldDataTypes.PARENT_OU] = new ParentFieldProcessor();
        _processors[FieldDataTypes.PARENT_CONTAINER] = new ParentFieldProcessor();
        _processors[FieldDataTypes.PARENT_NAME] = new ParentFieldProcessor();
        _processors[FieldDataTypes.PARENT_CONTAINER_REVERSE] = new ParentFieldProcessor();
        _processors[FieldDataTypes.TERM_SERV_PROFILE_PATH] = new TerminalServerFieldProcessor();
        _processors[FieldDataTypes.TERM_SERV_HOME_DIR] = new TerminalServerFieldProcessor();
        // The three BitLocker fields share one class, each with its own instance.
        _processors[FieldDataTypes.BT_PASSWORD_ID] = new BitlockerFieldProcessor();
        _processors[FieldDataTypes.BT_RECOVERY_KEY] = new BitlockerFieldProcessor();
        _processors[FieldDataTypes.BT_NAME] = new BitlockerFieldProcessor();
        _processors[FieldDataTypes.DAYS_SINCE_LASTLOGON] = new DaysSinceLastLogonProcessor();
        _processors[FieldDataTypes.HAS_ADMIN_PRIVILEGES] = new HasAdminPrivilegesProcessor();
        _processors[FieldDataTypes.NIS2_REVIEW_REQUIRED] = new NIS2ReviewRequiredProcessor();
    }

    /// <summary>
    /// Returns the single instance registered for the type, the same object on every call, so
    /// callers must not expect a fresh processor per record.
    /// </summary>
    public IFieldProcessor GetProcessor(FieldDataTypes dataType)
    {
        // The dictionary indexer throws KeyNotFoundException for a data type that has no
        // registration above.
        return _processors[dataType];
    }
}
