/*
 * Static helpers for the report's field model. Predicates sort a FieldDataTypes value into a value
 * kind (integer, date, boolean) or into one of the editor-control groups. Decoders turn numeric
 * directory attribute values (account type, group type and scope, system flags, GPO state,
 * recipient details) into display text, and GetFieldExtraNames lists the extra attributes a field
 * type needs read alongside it. Each *ForFilterValueControls, GetGPOStates and GetSysFlags method
 * builds its label dictionary by calling the matching decoder on the constants below, so a label
 * changed in a decoder also changes in the dictionary. Nothing here holds mutable state, and each
 * dictionary method returns a fresh instance on every call.
 */
using System.Collections.Generic;

namespace ADFastReporter.Core
{
    /// <summary>
    /// Represents a FieldUtils.
    /// </summary>
    public static class FieldUtils
    {
        /// <summary>
        /// Recipient-detail bits, tested one by one in GetRecipientTypeDetails. They are typed long
        /// because the remote variants sit above bit 31 (0x200000000 and up), which no 32-bit int
        /// can hold.
        /// </summary>
        public const long EXC_RCP_TYPE_DET_UserMailbox = 0x1;
        public const long EXC_RCP_TYPE_DET_LinkedMailbox = 0x2;
        public const long EXC_RCP_TYPE_DET_SharedMailbox = 0x4;
        public const long EXC_RCP_TYPE_DET_RoomMailbox = 0x10;
        public const long EXC_RCP_TYPE_DET_EquipmentMailbox = 0x20;
        public const long EXC_RCP_TYPE_DET_MailUser = 0x80;
        /// <summary>
        /// Because the constant is a long, 0x80000000 is the positive value 2147483648 and needs no
        /// unchecked cast, unlike the int constants below.
        /// </summary>
        public const long EXC_RCP_TYPE_DET_RemoteUserMailbox = 0x80000000;
        public const long EXC_RCP_TYPE_DET_RemoteRoomMailbox = 0x200000000;
        public const long EXC_RCP_TYPE_DET_RemoteEquipmentMailbox = 0x400000000;
        public const long EXC_RCP_TYPE_DET_RemoteSharedMailbox = 0x800000000;

        /// <summary>
        /// Display-type codes, compared for exact equality rather than as bits. The unchecked cast
        /// reinterprets a hex literal with bit 31 set as a negative int, so 0x80000006 becomes
        /// -2147483642 and matches a signed 32-bit attribute value.
        /// </summary>
        public const int EXC_RCP_DSP_TYPE_MailUserUserMailbox = unchecked((int)0x80000006);
        public const int EXC_RCP_DSP_TYPE_MailUserRoomMailbox = unchecked((int)0x80000706);
        public const int EXC_RCP_DSP_TYPE_MailUserEquipmentMailbox = unchecked((int)0x80000806);
        /// <summary>
        /// This code is zero, so GetRecipientDisplayType(0) returns "UserMailbox(shared)" instead
        /// of an empty string.
        /// </summary>
        public const int EXC_RCP_DSP_TYPE_UserMailboxShared = 0x00000000;
        public const int EXC_RCP_DSP_TYPE_MailUniversalDistributionGroup = 0x00000001;
        public const int EXC_RCP_DSP_TYPE_MailContact = 0x00000006;
        public const int EXC_RCP_DSP_TYPE_UserMailboxRoom = 0x00000007;
        public const int EXC_RCP_DSP_TYPE_UserMailboxEquipment = 0x00000008;
        public const int EXC_RCP_DSP_TYPE_UserMailbox = 0x40000000;
        public const int EXC_RCP_DSP_TYPE_MailUniversalSecurityGroup = 0x40000009;

        /// <summary>
        /// Account-type codes that GetSamAccType and GetSamAccTypesForFilterValueControls match
        /// exactly. They are not bit masks.
        /// </summary>
        public const int SAM_DOMAIN_OBJECT = 0x0;
        public const int SAM_GROUP_OBJECT = 0x10000000;
        public const int SAM_NON_SECURITY_GROUP_OBJECT = 0x10000001;
        public const int SAM_ALIAS_OBJECT = 0x20000000;
        public const int SAM_NON_SECURITY_ALIAS_OBJECT = 0x20000001;
        public const int SAM_USER_OBJECT = 0x30000000;
        /// <summary>
        /// Equal to SAM_USER_OBJECT, so both names decode to "User object". Only one of them can be
        /// a key in the same dictionary.
        /// </summary>
        public const int SAM_NORMAL_USER_ACCOUNT = 0x30000000;
        public const int SAM_MACHINE_ACCOUNT = 0x30000001;
        public const int SAM_TRUST_ACCOUNT = 0x30000002;
        public const int SAM_APP_BASIC_GROUP = 0x40000000;
        public const int SAM_APP_QUERY_GROUP = 0x40000001;
        public const int SAM_ACCOUNT_TYPE_MAX = 0x7fffffff;
        /// <summary>
        /// The unchecked cast makes this -2147483648. When GetGroupType widens it to long it is
        /// sign-extended to 0xFFFFFFFF80000000, so the security test needs bit 31 and every higher
        /// bit set, as happens when a negative 32-bit value is widened.
        /// </summary>
        public const int GROUP_TYPE_SECURITY = unchecked((int)0x80000000);
        /// <summary>
        /// Zero, so GetGroupType(GROUP_TYPE_DISTRIBUTION) fails the security test and yields
        /// "Distribution".
        /// </summary>
        public const int GROUP_TYPE_DISTRIBUTION = 0x00000000;
        /// <summary>
        /// Scope bits. GetGroupScope checks them in the order built-in, global, local, universal,
        /// and the first set bit decides the label.
        /// </summary>
        public const int GROUP_SCOPE_BUILT_IN = 0x00000001;
        public const int GROUP_SCOPE_GLOBAL = 0x00000002;
        public const int GROUP_SCOPE_LOCAL = 0x00000004;
        public const int GROUP_SCOPE_UNIVERSAL = 0x00000008;
        /// <summary>
        /// GPO states are plain values 0 to 3 matched exactly by GetGPOState, not flags.
        /// </summary>
        public const int GPO_STATE_ENABLED = 0;
        public const int GPO_STATE_USER_DISABLED = 1;
        public const int GPO_STATE_PC_DISABLED = 2;
        public const int GPO_STATE_DISABLED = 3;
        /// <summary>
        /// System-flag bits, typed long so CANNOT_DELETE (bit 31) stays positive and the AND tests
        /// in GetSysFlag work on 64-bit values.
        /// </summary>
        public const long NOT_REPLICATED = 0x00000001;
        public const long GC_REPLICATED = 0x00000002;
        public const long CONSTRUCTED = 0x00000004;
        public const long CAT_1_OBJECT = 0x00000010;
        public const long CANNOT_MOVE = 0x04000000;
        /// <summary>
        /// DELETED_IMM is a lower bit than CANNOT_MOVE but is declared and tested after it, so in
        /// GetSysFlag's output "Cannot be moved" comes before "Deleted immediately".
        /// </summary>
        public const long DELETED_IMM = 0x02000000;
        public const long CANNOT_RENAME = 0x08000000;
        public const long CAN_MOVE_REST = 0x10000000;
        public const long CAN_MOVE = 0x20000000;
        public const long CAN_RENAME = 0x40000000;
        public const long CANNOT_DELETE = unchecked((long)0x80000000);

        /// <summary>
        /// Dial-in labels, used as the values of GetDialInStates under the keys 1, 2 and 3.
        /// </summary>
        public const string DIALIN_ALLOW_ACCESS = "Allow access";
        public const string DIALIN_DENY_ACCESS = "Deny access";
        public const string DIALIN_POLICY = "Control access through NPS Network Policy";

        public const int PR_DOMAINCONTROLLER = 516;
        public const int PR_DOMAINCONTROLLER_RO = 521;
        public const int PR_DOMAIN_USERS = 513;
        public const int PR_DOMAIN_GUESTS = 514;

        /// <summary>
        /// Method IsDateTime.
        /// </summary>
        public static bool IsDateTime(FieldDataTypes dType)
        {
            // True for six types (DATE_TYPE, ADDATE_TYPE, LAST_LOGON, BAD_PWD_TIME, PASS_EXPIRE,
            // ACC_EXPIRE). This is the same set UseDateControls accepts, so a new date type should
            // go into both. Computed types such as DAYS_SINCE_LASTLOGON are not included and
            // return false.
            return
                dType == FieldDataTypes.DATE_TYPE ||
                dType == FieldDataTypes.ADDATE_TYPE ||
                dType == FieldDataTypes.LAST_LOGON ||
                dType == FieldDataTypes.BAD_PWD_TIME ||
                dType == FieldDataTypes.PASS_EXPIRE ||
                dType == FieldDataTypes.ACC_EXPIRE ||
                dType == FieldDataTypes.LAST_LOGON;
        }

        /// <summary>
        /// Method UseBoolCB.
        /// </summary>
        public static bool UseBoolCB(FieldDataTypes dataType)
        {
            // Lists every type that counts as a yes/no value, including derived flags such as
            // IS_DC and ACCEPT_MSG_EVERYONE. Any type not named here, including
            // HAS_ADMIN_PRIVILEGES and NIS2_REVIEW_REQUIRED, falls through to false.
            switch (dataType)
            {
                case FieldDataTypes.BOOL_TYPE:
                case FieldDataTypes.HAVE_EXTERNAL_MEMBERS:
                case FieldDataTypes.HAS_PHOTO:
                case FieldDataTypes.HAS_GPO:
                case FieldDataTypes.MUST_CHANGE_PWD_NEXT_LGN:
                case FieldDataTypes.IS_DC:
                case FieldDataTypes.EXCH_OWA:
                case FieldDataTypes.EXCH_POP3:
                case FieldDataTypes.EXCH_IMAP4:
                case FieldDataTypes.EXCH_MAPI:
                case FieldDataTypes.IS_DOMAIN_USER:
                case FieldDataTypes.IS_DOMAIN_GUEST:
                case FieldDataTypes.HAVE_GROUP_MEMBERSHIPS:
                case FieldDataTypes.PROTECTED_FROM_DELETION:
                case FieldDataTypes.ACCOUNT_NEVER_EXPIRES:
                case FieldDataTypes.ACCEPT_MSG_EVERYONE:
                case FieldDataTypes.OMA_STATE:
                case FieldDataTypes.EXC_POL_EXC:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Method IsInt.
        /// </summary>
        public static bool IsInt(FieldDataTypes dataType)
        {
            // Types whose values are whole numbers: plain INT_TYPE, the two version types, and the
            // count fields. Every type accepted here is also accepted by UseTextBoxControls.
            switch (dataType)
            {
                case FieldDataTypes.INT_TYPE:
                case FieldDataTypes.VERSION_TYPE_PC:
                case FieldDataTypes.VERSION_TYPE_USER:
                case FieldDataTypes.BAD_PWD_COUNT:
                case FieldDataTypes.GROUP_MEMBERS_COUNT:
                case FieldDataTypes.MANAGED_ACC_COUNT:
                case FieldDataTypes.CHILD_COUNT:
                case FieldDataTypes.CHILD_COUNT_GROUP:
                case FieldDataTypes.CHILD_COUNT_PC:
                case FieldDataTypes.CHILD_COUNT_USER:
                case FieldDataTypes.GROUP_MEMBERS_ALL_COUNT:
                case FieldDataTypes.GROUP_MEMBERSHIP_COUNT:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Method IsMembershipType.
        /// </summary>
        public static bool IsMembershipType(FieldDataTypes dataType)
        {
            // The eight MEMBER_* types. It is a separate set from IsMemberType's GROUP_MEMBERS*
            // types, and both sets feed UseADOControls.
            switch (dataType)
            {
                case FieldDataTypes.MEMBER_DIRECT:
                case FieldDataTypes.MEMBER_INHERITED:
                case FieldDataTypes.MEMBER_ALL:
                case FieldDataTypes.MEMBER_UNIVERSAL:
                case FieldDataTypes.MEMBER_DISTRIBUTION:
                case FieldDataTypes.MEMBER_DOMAIN_LOCAL:
                case FieldDataTypes.MEMBER_SECURITY:
                case FieldDataTypes.MEMBER_GLOBAL:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Method UseTextBoxControls.
        /// </summary>
        public static bool UseTextBoxControls(FieldDataTypes dataType)
        {
            // A flat OR over the types that take text-box controls. The set mixes free text,
            // numbers, paths and IP addresses, and it shares no type with UseADOControls,
            // UseContainerControls or UseDateControls.
            return (
                (dataType == FieldDataTypes.STRING_TYPE) ||
                (dataType == FieldDataTypes.INT_TYPE) ||
                (dataType == FieldDataTypes.SID_TYPE) ||
                (dataType == FieldDataTypes.VERSION_TYPE_PC) ||
                (dataType == FieldDataTypes.VERSION_TYPE_USER) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS_COUNT) ||
                (dataType == FieldDataTypes.MANAGER_ACC_TYPE) ||
                (dataType == FieldDataTypes.MANAGER_DESC) ||
                (dataType == FieldDataTypes.MANAGED_ACC_COUNT) ||
                (dataType == FieldDataTypes.GPO_LINKED) ||
                (dataType == FieldDataTypes.CHILD_COUNT) ||
                (dataType == FieldDataTypes.BAD_PWD_COUNT) ||
                (dataType == FieldDataTypes.LAST_LOGON_DC) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS_ALL_COUNT) ||
                (dataType == FieldDataTypes.CHILD_COUNT_GROUP) ||
                (dataType == FieldDataTypes.CHILD_COUNT_PC) ||
                (dataType == FieldDataTypes.CHILD_COUNT_USER) ||
                (dataType == FieldDataTypes.GROUP_MEMBERSHIP_COUNT) ||
                (dataType == FieldDataTypes.GPO_LINKED_OBJECTS) ||
                (dataType == FieldDataTypes.GPO_LINKED_SITES) ||
                (dataType == FieldDataTypes.GPO_LINKED_OU) ||
                (dataType == FieldDataTypes.GPO_LINKED_DOMAIN) ||
                (dataType == FieldDataTypes.IP_V4) ||
                (dataType == FieldDataTypes.IP_V6) ||
                (dataType == FieldDataTypes.TERM_SERV_HOME_DIR) ||
                (dataType == FieldDataTypes.TERM_SERV_PROFILE_PATH) ||
                (dataType == FieldDataTypes.BT_PASSWORD_ID) ||
                (dataType == FieldDataTypes.BT_RECOVERY_KEY) ||
                (dataType == FieldDataTypes.CANONICAL_NAME)
                );
        }

        /// <summary>
        /// Method UseADOControls.
        /// </summary>
        public static bool UseADOControls(FieldDataTypes dataType)
        {
            // Combines the single DN and manager-style types with both IsMembershipType and
            // IsMemberType. Adding a type to either of those sets therefore also routes it here.
            return (
                (dataType == FieldDataTypes.PRGROUP_TYPE) ||
                (dataType == FieldDataTypes.DN_TYPE) ||
                (dataType == FieldDataTypes.MULTI_DN_TYPE) ||
                IsMembershipType(dataType) ||
                IsMemberType(dataType) ||
                (dataType == FieldDataTypes.MANAGER) ||
                (dataType == FieldDataTypes.MANAGED_ACC) ||
                (dataType == FieldDataTypes.EXCH_ALT_RECP) ||
                (dataType == FieldDataTypes.EXCH_SERVER)
                );
        }

        /// <summary>
        /// Method UseContainerControls.
        /// </summary>
        public static bool UseContainerControls(FieldDataTypes dataType)
        {
            // The four parent types. GetFieldExtraNames answers "distinguishedname" for each of
            // them, and EmptyLdapFilter returns true for each.
            return (
                (dataType == FieldDataTypes.PARENT_NAME) ||
                (dataType == FieldDataTypes.PARENT_CONTAINER) ||
                (dataType == FieldDataTypes.PARENT_OU) ||
                (dataType == FieldDataTypes.PARENT_CONTAINER_REVERSE)
                );
        }

        /// <summary>
        /// Nested in FieldUtils, so it is referenced as FieldUtils.FieldCategories. Every member
        /// has an explicit value, so reordering members keeps the stored numbers, and
        /// SYSTEM_CATEGORY sits at 100, apart from the 1–20 run.
        /// </summary>
        public enum FieldCategories
        { 
            NAMES_CATEGORY = 1,
            ADDRESS_CATEGORY = 2,
            ORGANIZATION_CATEGORY = 3,
            CONTACT_INFO_CATEGORY = 4,
            MEMBERSHIP_CATEGORY = 5,
            MEMBERS_CATEGORY = 6,
            ACCOUNT_STATUS_CATEGORY = 7,
            PASSWORD_STATUS_CATEGORY = 8,
            PROFILE_CATEGORY = 9,
            EXHANGE_GENERAL_CATEGORY = 10,
            STORAGE_LIMITS_CATEGORY = 11,
            DELIVERY_CATEGORY = 12,
            EXCHANGE_POLICIES_CATEGORY = 13,
            MOBILE_SERVICES_PROTOCOLS_CATEGORY = 14,
            PRINTER_CATEGORY = 15,
            GPO_CATEGORY = 16,
            GPO_LINKED_CATEGORY = 17,
            PARENT_CATEGORY = 18,
            EXCHANGE_EXTENSIONS = 19,
            SKYPE_FOR_BUSINESS = 20,
            SYSTEM_CATEGORY = 100
        }

        /// <summary>
        /// Method IsMemberType.
        /// </summary>
        public static bool IsMemberType(FieldDataTypes dataType)
        {
            // Only the three group-member list types match. The matching count types
            // (GROUP_MEMBERS_COUNT, GROUP_MEMBERS_ALL_COUNT) fall through to false.
            switch (dataType)
            {
                case FieldDataTypes.GROUP_MEMBERS:
                case FieldDataTypes.GROUP_MEMBERS_ALL:
                case FieldDataTypes.GROUP_MEMBERS_INHERITED:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Method UseDateControls.
        /// </summary>
        public static bool UseDateControls(FieldDataTypes dataType)
        {
            // Same six types as IsDateTime.
            return (
                (dataType == FieldDataTypes.DATE_TYPE) ||
                (dataType == FieldDataTypes.ADDATE_TYPE) ||
                (dataType == FieldDataTypes.ACC_EXPIRE) ||
                (dataType == FieldDataTypes.PASS_EXPIRE) ||
                (dataType == FieldDataTypes.LAST_LOGON) ||
                (dataType == FieldDataTypes.BAD_PWD_TIME)
                );
        }

        /// <summary>
        /// Method EmptyLdapFilter.
        /// </summary>
        public static bool EmptyLdapFilter(FieldDataTypes dataType)
        {
            // A flat OR over the listed types. Note which close relatives differ: MEMBER_INHERITED
            // and MEMBER_ALL are in the set but MEMBER_DIRECT is not, and LAST_LOGON and
            // PASS_EXPIRE are in it but DATE_TYPE is not. DAYS_SINCE_LASTLOGON,
            // HAS_ADMIN_PRIVILEGES and NIS2_REVIEW_REQUIRED return false.
            return (
                (dataType == FieldDataTypes.MEMBER_INHERITED) ||
                (dataType == FieldDataTypes.MEMBER_ALL) ||
                (dataType == FieldDataTypes.VERSION_TYPE_USER) ||
                (dataType == FieldDataTypes.VERSION_TYPE_PC) ||
                (dataType == FieldDataTypes.HAVE_EXTERNAL_MEMBERS) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS_ALL) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS_INHERITED) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS_COUNT) ||
                (dataType == FieldDataTypes.MANAGER_ACC_TYPE) ||
                (dataType == FieldDataTypes.MANAGER_DESC) ||
                (dataType == FieldDataTypes.MANAGED_ACC_COUNT) ||
                (dataType == FieldDataTypes.MANAGED_ACC) ||
                (dataType == FieldDataTypes.EXCH_IMAP4) ||
                (dataType == FieldDataTypes.EXCH_MAPI) ||
                (dataType == FieldDataTypes.EXCH_OWA) ||
                (dataType == FieldDataTypes.EXCH_POP3) ||
                (dataType == FieldDataTypes.PASS_EXPIRE) ||
                (dataType == FieldDataTypes.HAS_PHOTO) ||
                (dataType == FieldDataTypes.HAS_GPO) ||
                (dataType == FieldDataTypes.GPO_LINKED) ||
                (dataType == FieldDataTypes.CHILD_COUNT) ||
                (dataType == FieldDataTypes.CHILD_COUNT_GROUP) ||
                (dataType == FieldDataTypes.CHILD_COUNT_PC) ||
                (dataType == FieldDataTypes.CHILD_COUNT_USER) ||
                (dataType == FieldDataTypes.DIAL_IN) ||
                (dataType == FieldDataTypes.LAST_LOGON) ||
                (dataType == FieldDataTypes.LAST_LOGON_DC) ||
                (dataType == FieldDataTypes.LOCKOUT) ||
                (dataType == FieldDataTypes.GROUP_MEMBERS_ALL_COUNT) ||
                (dataType == FieldDataTypes.MUST_CHANGE_PWD_NEXT_LGN) ||
                (dataType == FieldDataTypes.GROUP_MEMBERSHIP_COUNT) ||
                (dataType == FieldDataTypes.PROTECTED_FROM_DELETION) ||
                (dataType == FieldDataTypes.GPO_LINKED_OBJECTS) ||
                (dataType == FieldDataTypes.GPO_LINKED_SITES) ||
                (dataType == FieldDataTypes.GPO_LINKED_OU) ||
                (dataType == FieldDataTypes.GPO_LINKED_DOMAIN) ||
                (dataType == FieldDataTypes.PARENT_OU) ||
                (dataType == FieldDataTypes.PARENT_CONTAINER) ||
                (dataType == FieldDataTypes.PARENT_NAME) ||
                (dataType == FieldDataTypes.PARENT_CONTAINER_REVERSE) ||
                (dataType == FieldDataTypes.BAD_PWD_TIME) ||
                (dataType == FieldDataTypes.BAD_PWD_COUNT) ||
                (dataType == FieldDataTypes.IP_V6) ||
                (dataType == FieldDataTypes.IP_V4) ||
                (dataType == FieldDataTypes.TERM_SERV_HOME_DIR) ||
                (dataType == FieldDataTypes.TERM_SERV_PROFILE_PATH) ||
                (dataType == FieldDataTypes.BT_PASSWORD_ID) ||
                (dataType == FieldDataTypes.BT_RECOVERY_KEY) ||
                (dataType == FieldDataTypes.CANONICAL_NAME)
                );
        }

        /// <summary>
        /// Each member is a distinct power of two, so values combine. For example, 24 is
        /// AES128_CTS_HMAC_SHA1_96 | AES256_CTS_HMAC_SHA1_96, and the Flags attribute makes
        /// ToString list both names separated by a comma.
        /// </summary>
        [System.Flags]
        public enum EncryptionTypes
        {
            DES_CBC_CRC = 1,
            DES_CBC_MD5 = 2,
            RC4_HMAC = 4,
            AES128_CTS_HMAC_SHA1_96 = 8,
            AES256_CTS_HMAC_SHA1_96 = 16
        }

        /// <summary>
        /// Method GetSamAccType.
        /// </summary>
        public static string GetSamAccType(int value)
        {
            // Matches exact values written as literals that repeat the SAM_* constants, so
            // changing a constant does not change this switch. Values that are combinations or
            // unlisted, such as 0x30000003, return an empty string.
            switch (value)
            {
                case 0x0:
                    {
                        return "Domain object";
                    }
                case 0x10000000:
                    {
                        return "Group object";
                    }
                case 0x10000001:
                    {
                        return "Group object that is not used for authorization context generation";
                    }
                case 0x20000000:
                    {
                        return "Alias object";
                    }
                case 0x20000001:
                    {
                        return "Alias object that is not used for authorization context generation";
                    }
                case 0x30000000:
                    {
                        return "User object";
                    }
                case 0x30000001:
                    {
                        return "Computer object";
                    }
                case 0x30000002:
                    {
                        return "User object that is used for domain trusts";
                    }
                case 0x40000000:
                    {
                        return "Application-defined group";
                    }
                case 0x40000001:
                    {
                        return "Application-defined group whose members are determined by the results of a query";
                    }
                case 0x7fffffff:
                    {
                        return "SAM_ACCOUNT_TYPE_MAX";
                    }
            }
            return "";
        }

        /// <summary>
        /// Flag bits for combining and testing with bitwise operators. For example, 0x10202 is
        /// ACCOUNTDISABLE | NORMAL_ACCOUNT | DONT_EXPIRE_PASSWD.
        /// </summary>
        [System.Flags]
        public enum UserAccountControl
        {
            SCRIPT = 0x1,
            ACCOUNTDISABLE = 0x2,
            HOMEDIR_REQUIRED = 0x8,
            LOCKOUT = 0x10,
            PASSWD_NOTREQD = 0x20,
            PASSWD_CANT_CHANGE = 0x40,
            ENCRYPTED_TEXT_PASSWORD_ALLOWED = 0x80,
            TEMP_DUPLICATE_ACCOUNT = 0x100,
            NORMAL_ACCOUNT = 0x200,
            INTERDOMAIN_TRUST_ACCOUNT = 0x800,
            WORKSTATION_TRUST_ACCOUNT = 0x1000,
            SERVER_TRUST_ACCOUNT = 0x2000,
            Unused1 = 0x4000,
            Unused2 = 0x8000,
            DONT_EXPIRE_PASSWD = 0x10000,
            MNS_LOGON_ACCOUNT = 0x20000,
            SMARTCARD_REQUIRED = 0x40000,
            TRUSTED_FOR_DELEGATION = 0x80000,
            NOT_DELEGATED = 0x100000,
            USE_DES_KEY_ONLY = 0x200000,
            DONT_REQUIRE_PREAUTH = 0x400000,
            PASSWORD_EXPIRED = 0x800000,
            TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION = 0x1000000,
            PARTIAL_SECRETS_ACCOUNT = 0x04000000,

            USE_AES_KEYS = 0x08000000,

        }

        /// <summary>
        /// Method GetGroupType.
        /// </summary>
        public static string GetGroupType(long value)
        {
            // The two branches are complementary, so every value yields "Security" or
            // "Distribution". For example, -2147483646 (bit 31 plus scope bit 2) widened to long
            // keeps all upper bits set and gives "Security".
            if ((value & GROUP_TYPE_SECURITY) == GROUP_TYPE_SECURITY)
            {
                return "Security";
            }
            else if ((value & GROUP_TYPE_SECURITY) != GROUP_TYPE_SECURITY)
            {
                return "Distribution";
            }
            
            return "";
        }

        /// <summary>
        /// Method GetGroupScopesForFilterValueControls.
        /// </summary>
        public static Dictionary<int, string> GetGroupScopesForFilterValueControls()
        {
            // Keys are the single scope bits, so each label comes from exactly one branch of
            // GetGroupScope: 1 gives "Built-in", 2 "Global", 4 "Domain Local", 8 "Universal".
            Dictionary<int, string> dict = new()
            {
                { GROUP_SCOPE_BUILT_IN, GetGroupScope(GROUP_SCOPE_BUILT_IN) },
                { GROUP_SCOPE_GLOBAL, GetGroupScope(GROUP_SCOPE_GLOBAL) },
                { GROUP_SCOPE_LOCAL, GetGroupScope(GROUP_SCOPE_LOCAL) },
                { GROUP_SCOPE_UNIVERSAL, GetGroupScope(GROUP_SCOPE_UNIVERSAL) }
            };
            return dict;
        }
        /// <summary>
        /// Method GetGroupTypesForFilterValueControls.
        /// </summary>
        public static Dictionary<int, string> GetGroupTypesForFilterValueControls()
        {
            // Two entries, -2147483648 for "Security" and 0 for "Distribution". The labels come
            // from GetGroupType.
            Dictionary<int, string> dict = new()
            {
                { GROUP_TYPE_SECURITY, GetGroupType(GROUP_TYPE_SECURITY) },
                { GROUP_TYPE_DISTRIBUTION, GetGroupType(GROUP_TYPE_DISTRIBUTION) }
            };
            return dict;
        }
        /// <summary>
        /// Method GetSamAccTypesForFilterValueControls.
        /// </summary>
        public static Dictionary<int, string> GetSamAccTypesForFilterValueControls()
        {
            // Eleven entries, one per distinct account-type value. SAM_NORMAL_USER_ACCOUNT cannot
            // be added next to SAM_USER_OBJECT, because the collection initializer calls Add and a
            // duplicate key throws ArgumentException.
            Dictionary<int, string> dict = new()
             {
                { SAM_DOMAIN_OBJECT, GetSamAccType(SAM_DOMAIN_OBJECT) },
                { SAM_GROUP_OBJECT, GetSamAccType(SAM_GROUP_OBJECT) },
                { SAM_NON_SECURITY_GROUP_OBJECT, GetSamAccType(SAM_NON_SECURITY_GROUP_OBJECT) },
                { SAM_ALIAS_OBJECT, GetSamAccType(SAM_ALIAS_OBJECT) },
                { SAM_NON_SECURITY_ALIAS_OBJECT, GetSamAccType(SAM_NON_SECURITY_ALIAS_OBJECT) },
                { SAM_USER_OBJECT, GetSamAccType(SAM_USER_OBJECT) },
                { SAM_MACHINE_ACCOUNT, GetSamAccType(SAM_MACHINE_ACCOUNT) },
                { SAM_TRUST_ACCOUNT, GetSamAccType(SAM_TRUST_ACCOUNT) },
                { SAM_APP_BASIC_GROUP, GetSamAccType(SAM_APP_BASIC_GROUP) },
                { SAM_APP_QUERY_GROUP, GetSamAccType(SAM_APP_QUERY_GROUP) },
                { SAM_ACCOUNT_TYPE_MAX, GetSamAccType(SAM_ACCOUNT_TYPE_MAX) }
             };
            return dict;
        }

        /// <summary>
        /// Method GetGroupScope.
        /// </summary>
        public static string GetGroupScope(int value)
        {
            // The first matching bit wins. For example, 6 (global and local bits) returns
            // "Global", and 0 or any value without these bits returns an empty string.
            if ((value & GROUP_SCOPE_BUILT_IN) == GROUP_SCOPE_BUILT_IN)
            {
                return "Built-in";
            }
            else if ((value & GROUP_SCOPE_GLOBAL) == GROUP_SCOPE_GLOBAL)
            {
                return "Global";
            }
            else if ((value & GROUP_SCOPE_LOCAL) == GROUP_SCOPE_LOCAL)
            {
                return "Domain Local";
            }
            else if ((value & GROUP_SCOPE_UNIVERSAL) == GROUP_SCOPE_UNIVERSAL)
            {
                return "Universal";
            }

            return "";
        }

        /// <summary>
        /// Method GetGPOStates.
        /// </summary>
        public static Dictionary<int, string> GetGPOStates()
        {
            // Four entries keyed 0 to 3, with labels taken from GetGPOState.
            Dictionary<int, string> dict = new()
            {
                { GPO_STATE_ENABLED, GetGPOState(GPO_STATE_ENABLED) },
                { GPO_STATE_USER_DISABLED, GetGPOState(GPO_STATE_USER_DISABLED) },
                { GPO_STATE_PC_DISABLED, GetGPOState(GPO_STATE_PC_DISABLED) },
                { GPO_STATE_DISABLED, GetGPOState(GPO_STATE_DISABLED) }
            };
            return dict;
        }

        /// <summary>
        /// Method GetGPOState.
        /// </summary>
        public static string GetGPOState(int value)
        {
            // Exact match against the four state values. Any other number returns an empty string.
            switch (value)
            {
                case GPO_STATE_ENABLED:
                    {
                        return "Enabled";
                    }
                case GPO_STATE_USER_DISABLED:
                    {
                        return "User configuration is disabled";
                    }
                case GPO_STATE_PC_DISABLED:
                    {
                        return "Computer configuration is disabled";
                    }
                case GPO_STATE_DISABLED:
                    {
                        return "All settings disabled";
                    }
            }
            return "";
        }

        /// <summary>
        /// Method GetSysFlags.
        /// </summary>
        public static Dictionary<long, string> GetSysFlags()
        {
            // Each key is a single flag, so each value is a single label from GetSysFlag.
            // CANNOT_DELETE appears as the positive key 2147483648.
            Dictionary<long, string> dict = new()
            {
                { NOT_REPLICATED, GetSysFlag(NOT_REPLICATED) },
                { GC_REPLICATED, GetSysFlag(GC_REPLICATED) },
                { CONSTRUCTED, GetSysFlag(CONSTRUCTED) },
                { CAT_1_OBJECT, GetSysFlag(CAT_1_OBJECT) },
                { CANNOT_MOVE, GetSysFlag(CANNOT_MOVE) },
                { DELETED_IMM, GetSysFlag(DELETED_IMM) },
                { CANNOT_RENAME, GetSysFlag(CANNOT_RENAME) },
                { CAN_MOVE_REST, GetSysFlag(CAN_MOVE_REST) },
                { CAN_MOVE, GetSysFlag(CAN_MOVE) },
                { CAN_RENAME, GetSysFlag(CAN_RENAME) },
                { CANNOT_DELETE, GetSysFlag(CANNOT_DELETE) },
            };
            return dict;
        }

        /// <summary>
        /// Method GetSysFlag.
        /// </summary>
        public static string GetSysFlag(long value)
        {
            // Appends a label for every set bit that is known here, placing the separator only
            // before the second and later labels. For example, 0x6 gives "Replicated to the
            // GC|Constructed", and 0 or a value with only unnamed bits gives an empty string.
            string st = "";
            string separator = "|";
            if ((NOT_REPLICATED & value) == NOT_REPLICATED)
            {
                st += (st.Length > 0 ? separator : "") + "Not replicated";
            }
            if ((GC_REPLICATED & value) == GC_REPLICATED)
            {
                st += (st.Length > 0 ? separator : "") + "Replicated to the GC";
            }
            if ((CONSTRUCTED & value) == CONSTRUCTED)
            {
                st += (st.Length > 0 ? separator : "") + "Constructed";
            }
            if ((CAT_1_OBJECT & value) == CAT_1_OBJECT)
            {
                st += (st.Length > 0 ? separator : "") + "Category 1 object";
            }
            if ((CANNOT_MOVE & value) == CANNOT_MOVE)
            {
                st += (st.Length > 0 ? separator : "") + "Cannot be moved";
            }
            if ((DELETED_IMM & value) == DELETED_IMM)
            {
                st += (st.Length > 0 ? separator : "") + "Deleted immediately";
            }
            if ((CANNOT_RENAME & value) == CANNOT_RENAME)
            {
                st += (st.Length > 0 ? separator : "") + "Cannot be renamed";
            }
            if ((CAN_MOVE_REST & value) == CAN_MOVE_REST)
            {
                st += (st.Length > 0 ? separator : "") + "Can be moved with restrictions";
            }
            if ((CAN_MOVE & value) == CAN_MOVE)
            {
                st += (st.Length > 0 ? separator : "") + "Can be moved";
            }
            if ((CAN_RENAME & value) == CAN_RENAME)
            {
                st += (st.Length > 0 ? separator : "") + "Can be renamed";
            }
            if ((CANNOT_DELETE & value) == CANNOT_DELETE)
            {
                st += (st.Length > 0 ? separator : "") + "Cannot be deleted";
            }
            return st;
        }

        /// <summary>
        /// Method GetDialInStates.
        /// </summary>
        public static Dictionary<int, string> GetDialInStates()
        {
            // Keys are written as the literals 1, 2 and 3 rather than named constants, and there
            // is no entry for 0.
            Dictionary<int, string> dict = new()
            {
                { 1, DIALIN_ALLOW_ACCESS },
                { 2, DIALIN_DENY_ACCESS },
                { 3, DIALIN_POLICY }
            };
            return dict;
        }

        /// <summary>
        /// Method GetExchangeObjectTypes.
        /// </summary>
        public static Dictionary<int, string> GetExchangeObjectTypes()
        {
            // A fixed list mapping 1, 2 and 3 to the labels User, Contact and Group.
            Dictionary<int, string> dict = new()
            {
                { 1, "User" },
                { 2, "Contact" },
                { 3, "Group" }
            };
            return dict;
        }

        /// <summary>
        /// Method GetRecipientTypeDetails.
        /// </summary>
        public static string GetRecipientTypeDetails(long value)
        {
            // Same joining pattern as GetSysFlag, but over the long recipient-detail bits and in
            // ascending bit order. For example, 0x5 gives "UserMailbox|SharedMailbox". Bits that
            // have no constant, such as 0x8, are ignored, and 0 gives an empty string.
            string st = "";
            string separator = "|";
            if ((EXC_RCP_TYPE_DET_UserMailbox & value) == EXC_RCP_TYPE_DET_UserMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "UserMailbox";
            }
            if ((EXC_RCP_TYPE_DET_LinkedMailbox & value) == EXC_RCP_TYPE_DET_LinkedMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "LinkedMailbox";
            }
            if ((EXC_RCP_TYPE_DET_SharedMailbox & value) == EXC_RCP_TYPE_DET_SharedMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "SharedMailbox";
            }
            if ((EXC_RCP_TYPE_DET_RoomMailbox & value) == EXC_RCP_TYPE_DET_RoomMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "RoomMailbox";
            }
            if ((EXC_RCP_TYPE_DET_EquipmentMailbox & value) == EXC_RCP_TYPE_DET_EquipmentMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "EquipmentMailbox";
            }
            if ((EXC_RCP_TYPE_DET_MailUser & value) == EXC_RCP_TYPE_DET_MailUser)
            {
                st += (st.Length > 0 ? separator : "") + "MailUser";
            }
            if ((EXC_RCP_TYPE_DET_RemoteUserMailbox & value) == EXC_RCP_TYPE_DET_RemoteUserMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "RemoteUserMailbox";
            }
            if ((EXC_RCP_TYPE_DET_RemoteRoomMailbox & value) == EXC_RCP_TYPE_DET_RemoteRoomMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "RemoteRoomMailbox";
            }
            if ((EXC_RCP_TYPE_DET_RemoteEquipmentMailbox & value) == EXC_RCP_TYPE_DET_RemoteEquipmentMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "RemoteEquipmentMailbox";
            }
            if ((EXC_RCP_TYPE_DET_RemoteSharedMailbox & value) == EXC_RCP_TYPE_DET_RemoteSharedMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "RemoteSharedMailbox";
            }
            return st;
        }

        /// <summary>
        /// Method GetRecipientDisplayType.
        /// </summary>
        public static string GetRecipientDisplayType(int value)
        {
            // Each test is an equality and the ten constants are distinct, so at most one label is
            // appended and the result never contains the separator. For example, -2147483642 gives
            // "MailUser(RemoteUserMailbox)", and an unlisted value gives an empty string.
            string st = "";
            string separator = "|";
            if (value == EXC_RCP_DSP_TYPE_MailUserUserMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "MailUser(RemoteUserMailbox)";
            }
            if (value == EXC_RCP_DSP_TYPE_MailUserRoomMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "MailUser(RemoteRoomMailbox)";
            }
            if (value == EXC_RCP_DSP_TYPE_MailUserEquipmentMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "MailUser(RemoteEquipmentMailbox)";
            }
            if (value == EXC_RCP_DSP_TYPE_UserMailboxShared)
            {
                st += (st.Length > 0 ? separator : "") + "UserMailbox(shared)";
            }
            if (value == EXC_RCP_DSP_TYPE_MailUniversalDistributionGroup)
            {
                st += (st.Length > 0 ? separator : "") + "MailUniversalDistributionGroup";
            }
            if (value == EXC_RCP_DSP_TYPE_MailContact)
            {
                st += (st.Length > 0 ? separator : "") + "MailContact";
            }
            if (value == EXC_RCP_DSP_TYPE_UserMailboxRoom)
            {
                st += (st.Length > 0 ? separator : "") + "UserMailbox(room)";
            }
            if (value == EXC_RCP_DSP_TYPE_UserMailboxEquipment)
            {
                st += (st.Length > 0 ? separator : "") + "UserMailbox(equipment)";
            }
            if (value == EXC_RCP_DSP_TYPE_UserMailbox)
            {
                st += (st.Length > 0 ? separator : "") + "UserMailbox";
            }
            if (value == EXC_RCP_DSP_TYPE_MailUniversalSecurityGroup)
            {
                st += (st.Length > 0 ? separator : "") + "MailUniversalSecurityGroup";
            }
            return st;
        }

        /// <summary>
        /// Returns the extra attribute names to read for a field type, or null when the type needs
        /// none. The checks are independent ifs that each overwrite extraNames, so a type listed in
        /// two blocks would get the later block's array. name is consulted only for ADDATE_TYPE.
        /// </summary>
        public static string[] GetFieldExtraNames(FieldDataTypes dataType, string name = null)
        {
            string[] extraNames = null;

            if (
                dataType == FieldDataTypes.MEMBER_DIRECT ||
                dataType == FieldDataTypes.MEMBER_INHERITED ||
                dataType == FieldDataTypes.MEMBER_ALL ||
                dataType == FieldDataTypes.MEMBER_UNIVERSAL ||
                dataType == FieldDataTypes.MEMBER_DISTRIBUTION ||
                dataType == FieldDataTypes.MEMBER_DOMAIN_LOCAL ||
                dataType == FieldDataTypes.MEMBER_SECURITY ||
                dataType == FieldDataTypes.MEMBER_GLOBAL ||
                dataType == FieldDataTypes.GROUP_MEMBERSHIP_COUNT
                )
            {
                // Membership and membership-count types get the primary group id, SID and DN.
                extraNames = new string[] { "primarygroupid", "objectsid", "distinguishedname" };
            }

            if (
                dataType == FieldDataTypes.PRGROUP_TYPE ||
                dataType == FieldDataTypes.GROUP_MEMBERS ||
                dataType == FieldDataTypes.GROUP_MEMBERS_COUNT ||
                dataType == FieldDataTypes.GROUP_MEMBERS_ALL ||
                dataType == FieldDataTypes.GROUP_MEMBERS_INHERITED ||
                dataType == FieldDataTypes.GROUP_MEMBERS_ALL_COUNT
                )
            {
                // Group-member types and the primary-group type need only the SID.
                extraNames = new string[] { "objectsid" };
            }

            if (dataType == FieldDataTypes.LAST_LOGON_DC || dataType == FieldDataTypes.LAST_LOGON)
            {
                // Both last-logon types get the same four attributes. DAYS_SINCE_LASTLOGON below
                // asks for these plus "lastlogon".
                extraNames = new string[] {
                    "lastlogontimestamp",
                    "whencreated",
                    "pwdlastset",
                    "samaccounttype"
                };
            }
            // The two bad-password fields cross-reference each other: the count asks for the time
            // attribute, and the time (next block) asks for the count attribute.
            if (dataType == FieldDataTypes.BAD_PWD_COUNT)
            {
                extraNames = new string[] {
                    "badpasswordtime"
                };
            }
            if (dataType == FieldDataTypes.BAD_PWD_TIME)
            {
                extraNames = new string[] {
                    "badpwdcount"
                };
            }
            if (
                dataType == FieldDataTypes.MANAGER_ACC_TYPE ||
                dataType == FieldDataTypes.MANAGER_DESC ||
                dataType == FieldDataTypes.MANAGER
                )
            {
                // All three manager types read the same single attribute. Names here keep mixed
                // case ("managedBy"), unlike the lowercase names above.
                extraNames = new string[] { "managedBy" };
            }
            if (
                dataType == FieldDataTypes.MANAGED_ACC ||
                dataType == FieldDataTypes.MANAGED_ACC_COUNT
                )
            {
                // Managed-account types need only the object's DN.
                extraNames = new string[] { "distinguishedname" };
            }
            if (dataType == FieldDataTypes.EXCH_OBJECT_TYPE)
            {
                // The object-type field needs the account type and the object class.
                extraNames = new string[] { "sAMAccountType", "objectClass" };
            }
            if (dataType == FieldDataTypes.PASS_EXPIRE)
            {
                // The password-expiry field needs the account-control flags and the last
                // password-set time.
                extraNames = new string[] { "userAccountControl", "pwdLastSet" };
            }
            if (dataType == FieldDataTypes.MUST_CHANGE_PWD_NEXT_LGN)
            {
                // The must-change-password field needs only the account-control flags.
                extraNames = new string[] { "userAccountControl" };
            }
            if (
                dataType == FieldDataTypes.IP_V4 ||
                dataType == FieldDataTypes.IP_V6
                )
            {
                // Both IP types need only the host DNS name.
                extraNames = new string[] { "dnshostname" };
            }
            if (
                dataType == FieldDataTypes.PARENT_OU ||
                dataType == FieldDataTypes.PARENT_CONTAINER ||
                dataType == FieldDataTypes.PARENT_NAME ||
                dataType == FieldDataTypes.PARENT_CONTAINER_REVERSE
                )
            {
                // Each parent type is derived from the object's DN, which matches the
                // UseContainerControls set.
                extraNames = new string[] { "distinguishedname" };
            }
            if (dataType == FieldDataTypes.ACCEPT_MSG_EVERYONE)
            {
                // A collection expression; with a string[] target it creates a new two-element
                // array, just like the array initializers above.
                extraNames = [ "authOrig", "unauthOrig" ];
            }
            if (
                dataType == FieldDataTypes.ADDATE_TYPE &&
                !string.IsNullOrEmpty(name) &&
                name == "msLAPS-PasswordExpirationTime")
            {
                // Only an ADDATE_TYPE field with exactly this name gets an extra attribute. Any
                // other ADDATE_TYPE field, or a null or empty name, leaves extraNames unchanged,
                // which is null because no earlier block matches ADDATE_TYPE.
                extraNames = [ "ms-Mcs-AdmPwdExpirationTime" ];
            }
            // The computed NIS2 fields have no attribute of their own (an empty name); these are
            // the attributes their processors read.
            if (dataType == FieldDataTypes.DAYS_SINCE_LASTLOGON)
            {
                extraNames = [ "lastlogon", "lastlogontimestamp", "whencreated", "pwdlastset", "samaccounttype" ];
            }
            if (dataType == FieldDataTypes.HAS_ADMIN_PRIVILEGES)
            {
                // The admin-privilege field reads only "admincount".
                extraNames = [ "admincount" ];
            }
            if (dataType == FieldDataTypes.NIS2_REVIEW_REQUIRED)
            {
                // The union of the HAS_ADMIN_PRIVILEGES and DAYS_SINCE_LASTLOGON lists plus
                // "employeeType" and "servicePrincipalName": eight names in all.
                extraNames = [ "admincount", "employeeType", "servicePrincipalName", "lastlogon", "lastlogontimestamp", "whencreated", "pwdlastset", "samaccounttype" ];
            }
            // Null for every type not named above, so callers must handle a null array as well as
            // a filled one.
            return extraNames;
        }
    }
}
