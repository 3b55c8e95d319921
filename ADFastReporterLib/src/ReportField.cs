/*
 * Describes one report field: the constructor turns eleven untyped arguments into typed
 * properties, then adjusts DisplayName from Options.ShowLDAPNameOnly and ProOnly, and picks
 * ExtraNames, the additional LDAP attributes listed for the field, from DataType. Static
 * predicates sort data type codes into groups, such as which control kind, date or integer
 * handling, or LDAP filter treatment applies. Static lookup methods turn Active Directory bit
 * fields and enumerated codes into readable labels, and build label/value lists from them. The
 * only outside state read is Options.ShowLDAPNameOnly, which is read once during construction, so
 * changing it later does not relabel fields that already exist.
 */
using System;
using System.Collections.Generic;

using System.DirectoryServices;
using System.Data.SQLite;


using System.Windows.Forms;
using System.Windows.Forms.DataVisualization;
using System.Windows.Forms.DataVisualization.Charting;


namespace ADFastReporterLib
{
	public partial class ReportField
	{
		/// <summary>
		/// Data type codes stored in DataType and tested by the predicates below. The numbering is
		/// neither contiguous nor ordered (VERSION_TYPE_USER is 29 beside 19,
		/// GROUP_MEMBERS_ALL_COUNT is 83), so always compare by name and never by range.
		/// </summary>
		public const int STRING_TYPE				= 1;
		public const int INT_TYPE					= 2;
		public const int BOOL_TYPE					= 3;
		public const int DATE_TYPE				    = 4;
		public const int ADDATE_TYPE                = 5;
		public const int SAMACC_TYPE			    = 6;
		public const int SID_TYPE				    = 7;
		public const int PRGROUP_TYPE               = 8;
		public const int DN_TYPE                    = 9;
		public const int MULTI_DN_TYPE              = 10;		
		public const int OBJCLASS_TYPE              = 11;
		/// <summary>
		/// Type codes from here on are mostly derived or computed field kinds, each handled by name
		/// in the constructor and predicates.
		/// </summary>
		public const int MEMBER_DIRECT              = 12;
		public const int HAVE_EXTERNAL_MEMBERS      = 13;
		public const int ENC_TYPE				    = 14;
		public const int GROUP_TYPE 			    = 16;
		public const int SYSFLAG_TYPE               = 18;
		public const int VERSION_TYPE_PC            = 19;
		public const int VERSION_TYPE_USER          = 29;
		public const int GPOSTATE_TYPE			    = 20;
		public const int SCRIPT 					= 21;
		/// <summary>
		/// Codes 22 to 41 are data type codes named after userAccountControl bits; they are not the
		/// bit values themselves, which live in the UserAccountControl enum below.
		/// </summary>
		public const int ACCOUNTDISABLE				= 22;
		public const int HOMEDIR_REQUIRED			= 23;
		public const int LOCKOUT					= 24;
		public const int PASSWD_NOTREQD				= 25;
		public const int PASSWD_CANT_CHANGE			= 26;
		public const int ENCRYPTED_TEXT_PASSWORD_ALLOWED = 27;
		public const int TEMP_DUPLICATE_ACCOUNT		= 28;
		public const int INTERDOMAIN_TRUST_ACCOUNT	= 30;
		public const int WORKSTATION_TRUST_ACCOUNT	= 31;
		public const int SERVER_TRUST_ACCOUNT		= 32;
		public const int DONT_EXPIRE_PASSWD			= 33;
		public const int SMARTCARD_REQUIRED			= 35;
		public const int TRUSTED_FOR_DELEGATION		= 36;
		public const int NOT_DELEGATED				= 37;
		public const int USE_DES_KEY_ONLY			= 38;
		public const int DONT_REQUIRE_PREAUTH		= 39;
		public const int PASSWORD_EXPIRED			= 40;
		public const int TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION	= 41;
		public const int GROUP_SCOPE				= 42;
		public const int MEMBER_INHERITED           = 43;
		public const int MEMBER_ALL                 = 44;
		public const int MEMBER_SECURITY            = 45;
		public const int MEMBER_DISTRIBUTION        = 46;
		public const int MEMBER_DOMAIN_LOCAL        = 47;
		public const int MEMBER_GLOBAL              = 48;
		public const int MEMBER_UNIVERSAL           = 49;
		public const int LAST_LOGON_DC			    = 50;
		public const int LAST_LOGON				    = 51;
		public const int BAD_PWD_TIME               = 53;
		public const int BAD_PWD_COUNT              = 54;
		public const int GROUP_MEMBERS              = 55;
		public const int GROUP_MEMBERS_INHERITED    = 56;
		public const int GROUP_MEMBERS_ALL          = 57;
		public const int GROUP_MEMBERS_COUNT        = 58;
		public const int GROUP_MEMBERS_ALL_COUNT    = 83;
		public const int MANAGER_ACC_TYPE           = 59;
		public const int MANAGER_DESC               = 60;
		public const int MANAGED_ACC_COUNT          = 61;
		public const int MANAGED_ACC                = 62;
		public const int MANAGER                    = 63;		
		public const int EXCH_OBJECT_TYPE           = 64;
		public const int EXCH_OWA                   = 67;
		public const int EXCH_POP3                  = 68;
		public const int EXCH_IMAP4                 = 69;
		public const int EXCH_MAPI                  = 70;
		public const int EXCH_SERVER                = 71;
		public const int EXCH_ALT_RECP              = 72;
		public const int PASS_EXPIRE                = 73;
		public const int ACC_EXPIRE_DAYS            = 74;
		public const int ACC_EXPIRE                 = 75;
		public const int HAS_PHOTO                  = 76;
		public const int HAS_GPO                    = 77;
		public const int GPO_LINKED                 = 78;
		public const int CHILD_COUNT                = 79;
		public const int CHILD_COUNT_USER           = 80;
		public const int CHILD_COUNT_GROUP          = 81;
		public const int CHILD_COUNT_PC             = 82;		
		public const int DIAL_IN                    = 84;
		public const int MUST_CHANGE_PWD_NEXT_LGN   = 85;
		
		public const int IS_DC                      = 86;
		public const int GROUP_MEMBERSHIP_COUNT     = 87;
		public const int IS_DOMAIN_USER             = 88;
		public const int IS_DOMAIN_GUEST            = 89;
		public const int HAVE_GROUP_MEMBERSHIPS     = 90;
		public const int PROTECTED_FROM_DELETION    = 91;
		public const int ACCOUNT_NEVER_EXPIRES      = 92;
		public const int GPO_LINKED_OBJECTS         = 93;
		public const int GPO_LINKED_SITES           = 94;
		public const int GPO_LINKED_OU              = 95;
		public const int GPO_LINKED_DOMAIN          = 96;
		public const int IP_V4                      = 97;
		public const int IP_V6                      = 98;
		public const int PARENT_OU                  = 99;
		public const int PARENT_CONTAINER           = 100;
		public const int PARENT_NAME                = 101;
		public const int ACCEPT_MSG_EVERYONE        = 102;
		public const int OMA_STATE                  = 103;
		public const int EXC_POL_EXC                = 104;

		public const int TERM_SERV_PROFILE_PATH		= 105;
		public const int TERM_SERV_HOME_DIR			= 106;

		/// <summary>
		/// Each value is its own bit, so values combine with OR; for example 4 | 8 | 16 = 28 marks
		/// RC4_HMAC plus both AES types.
		/// </summary>
		[FlagsAttribute]
		public enum EncryptionTypes : int
		{
			DES_CBC_CRC				= 1,
			DES_CBC_MD5				= 2,
			RC4_HMAC			    = 4,
			AES128_CTS_HMAC_SHA1_96 = 8,
			AES256_CTS_HMAC_SHA1_96	= 16		
		};

		/// <summary>
		/// sAMAccountType values matched exactly by GetSamAccType. SAM_USER_OBJECT and
		/// SAM_NORMAL_USER_ACCOUNT share 0x30000000, so only one of them can be a case label in
		/// that switch.
		/// </summary>
		public const int SAM_DOMAIN_OBJECT						= (int)0x00000000;
		public const int SAM_GROUP_OBJECT						= (int)0x10000000;
		public const int SAM_NON_SECURITY_GROUP_OBJECT			= (int)0x10000001;
		public const int SAM_ALIAS_OBJECT						= (int)0x20000000;
		public const int SAM_NON_SECURITY_ALIAS_OBJECT			= (int)0x20000001;
		public const int SAM_USER_OBJECT						= unchecked((int)0x30000000);
		public const int SAM_NORMAL_USER_ACCOUNT				= unchecked((int)0x30000000);
		public const int SAM_MACHINE_ACCOUNT					= (int)0x30000001;
		public const int SAM_TRUST_ACCOUNT						= (int)0x30000002;
		public const int SAM_APP_BASIC_GROUP					= unchecked((int)0x40000000);
		public const int SAM_APP_QUERY_GROUP					= unchecked((int)0x40000001);
		public const int SAM_ACCOUNT_TYPE_MAX					= (int)0x7fffffff;

		/// <summary>
		/// Bit 31 of groupType. As an int this constant is int.MinValue, and when it is widened to
		/// long it keeps its negative sign (0xFFFFFFFF80000000).
		/// </summary>
		public const int GROUP_TYPE_SECURITY = unchecked((int)0x80000000);
		public const int GROUP_TYPE_DISTRIBUTION = 0x00000000;

		/// <summary>
		/// Scope bits in the low bits of groupType. A value such as 0x80000002 carries both the
		/// security bit and a scope bit.
		/// </summary>
		public const int GROUP_SCOPE_BUILT_IN				= 0x00000001;
		public const int GROUP_SCOPE_GLOBAL				    = 0x00000002;
		public const int GROUP_SCOPE_LOCAL 		            = 0x00000004;
		public const int GROUP_SCOPE_UNIVERSAL 		        = 0x00000008;

		/// <summary>
		/// Exact state codes, not flags, in GetGPOState; GPO_STATE_DISABLED equals USER_DISABLED |
		/// PC_DISABLED (1 | 2 = 3).
		/// </summary>
		public const int GPO_STATE_ENABLED					= 0;
		public const int GPO_STATE_USER_DISABLED			= 1;
		public const int GPO_STATE_PC_DISABLED				= 2;
		public const int GPO_STATE_DISABLED					= 3;

		/// <summary>
		/// systemFlags bits, declared long. CANNOT_DELETE is a positive long literal (2147483648),
		/// but a negative int widened to long still has bit 31 set, so the mask test in GetSysFlag
		/// matches either form.
		/// </summary>
		public const long NOT_REPLICATED                        = (int)0x00000001;
		public const long GC_REPLICATED                         = (int)0x00000002;
		public const long CONSTRUCTED                           = (int)0x00000004;
		public const long CAT_1_OBJECT                          = (int)0x00000010;
		public const long CANNOT_MOVE                           = (int)0x04000000;
		public const long DELETED_IMM                           = (int)0x02000000;
		public const long CANNOT_RENAME                         = (int)0x08000000;
		public const long CAN_MOVE_REST                         = (int)0x10000000;
		public const long CAN_MOVE                              = (int)0x20000000;
		public const long CAN_RENAME                            = (int)0x40000000;
		public const long CANNOT_DELETE                         = 0x80000000;

		/// <summary>
		/// Fixed labels for the three dial-in choices.
		/// </summary>
		public const string DIALIN_ALLOW_ACCESS                 = "Allow access";
		public const string DIALIN_DENY_ACCESS                  = "Deny access";
		public const string DIALIN_POLICY                       = "Control access through NPS Network Policy";

		public const int PR_DOMAINCONTROLLER                    = 516;
		public const int PR_DOMAINCONTROLLER_RO                 = 521;
		public const int PR_DOMAIN_USERS                        = 513;
		public const int PR_DOMAIN_GUESTS						= 514;

		/// <summary>
		/// Field grouping codes. The constructor casts any integer into this enum without checking,
		/// so a value outside the listed members is kept as is.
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
		};

		/// <summary>
		/// Assigned only by the constructor from the id argument.
		/// </summary>
		public int _ID
		{
			get;
			private set;
		}


		public string DisplayName
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public int ReportType
		{
			get;
			set;
		}

		public int DataType
		{
			get;
			set;
		}

		/// <summary>
		/// Free text taken from the desc argument.
		/// </summary>
		public string Descripton
		{
			get;
			set;
		}

		/// <summary>
		/// Set from the globalCatalog constructor argument.
		/// </summary>
		public bool UseGC
		{
			get;
			set;
		}

		/// <summary>
		/// Set from the replicated constructor argument; note that the property name differs from
		/// the argument name.
		/// </summary>
		public bool OneDC
		{
			get;
			set;
		}

		/// <summary>
		/// Set from the noFilter constructor argument. This is a per-field setting, separate from
		/// the per-type EmptyLdapFilter predicate.
		/// </summary>
		public bool NoFilter
		{
			get;
			set;
		}


		public FieldCategories FieldCategory
		{
			get;
			set;
		}

		/// <summary>
		/// Stays null unless DataType falls into one of the type groups handled in the constructor,
		/// so callers must check for null. The groups do not overlap, so at most one array is ever
		/// assigned.
		/// </summary>
		public String[] ExtraNames
		{
			get;
			private set;
		}

		/// <summary>
		/// When true, the constructor appends " (Pro only)" to DisplayName.
		/// </summary>
		public bool ProOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Every argument arrives as object and goes through Convert. A null becomes 0, false or an
		/// empty string, while a value of the wrong kind throws for every argument except dataType
		/// and fieldCategory, which are guarded below.
		/// </summary>
		public ReportField(object id, object displayName, object name, object reportType,
							object desc, object dataType, object replicated, object globalCatalog,
							object noFilter, object fieldCategory, object proOnly)
		{
			_ID = Convert.ToInt32(id);
			DisplayName = Convert.ToString(displayName);
			Name = Convert.ToString(name);
			// With LDAP-name display on, the label becomes the lowercased attribute name; for
			// example Name "sAMAccountName" shows as "samaccountname". Fields named
			// useraccountcontrol or gplink keep their given label, and several type groups below
			// restore it.
			if (Options.ShowLDAPNameOnly)
			{
				if (!string.IsNullOrEmpty(Name))
				{
					if (Name.ToLower() != "useraccountcontrol" && Name.ToLower() != "gplink")
					{
						DisplayName = Name.ToLower();
					}
				}
				
			}
			// This runs after the LDAP-name swap, so the suffix is appended to whichever label is
			// in place at this point.
			ProOnly = Convert.ToBoolean(proOnly);
			if (ProOnly)
			{
				DisplayName += " (Pro only)";
			}
            ReportType = Convert.ToInt32(reportType);
			Descripton = Convert.ToString(desc);
			// A null dataType leaves DataType at 0, which matches no type code, so no ExtraNames
			// block and no predicate applies.
			if (dataType != null)
            {
				// A conversion failure is logged and swallowed, leaving DataType at 0 so that
				// construction still completes.
				try
				{
					DataType = Convert.ToInt32(dataType);
				}
				catch (Exception e)
				{
					Logger.WriteLog("No dataType for field " + Name + " with ID " + _ID, e);
				}
			}
			// ToBoolean accepts a bool, a number (nonzero is true) or the strings "True"/"False";
			// any other string throws here.
			OneDC = Convert.ToBoolean(replicated);
			UseGC = Convert.ToBoolean(globalCatalog);
			NoFilter = Convert.ToBoolean(noFilter);	
			// As with dataType, a null or unconvertible category leaves FieldCategory at its
			// default value of 0.
			if (fieldCategory != null)
            {
				try
				{
					FieldCategory = (FieldCategories)Convert.ToInt32(fieldCategory);
				}
				catch (Exception e)
				{
					Logger.WriteLog("Cannot get field " + Name + " category", e);
				}

			}
			// Membership kinds, plus GROUP_MEMBERSHIP_COUNT, list the primary group id, the SID
			// and the DN as extra attributes for the field.
			if (DataType == MEMBER_DIRECT || DataType == MEMBER_INHERITED 
				 || DataType == MEMBER_ALL || DataType == MEMBER_UNIVERSAL 
				 || DataType == MEMBER_DISTRIBUTION || DataType == MEMBER_DOMAIN_LOCAL
				 || DataType == MEMBER_SECURITY || DataType == MEMBER_GLOBAL
				 || DataType == GROUP_MEMBERSHIP_COUNT)
			{
				ExtraNames = new string[3];
				ExtraNames[0] = "primarygroupid";
				ExtraNames[1] = "objectsid";
				ExtraNames[2] = "distinguishedname";
				// Undoes the lowercase attribute-name label for these types by converting the
				// original displayName argument again.
				if (Options.ShowLDAPNameOnly)
				{
					DisplayName = Convert.ToString(displayName);
				}
			}
			// Primary group and group-member kinds list only objectsid as an extra attribute.
			if (DataType == PRGROUP_TYPE || DataType == GROUP_MEMBERS 
				|| DataType == GROUP_MEMBERS_COUNT || DataType == GROUP_MEMBERS_ALL
				|| DataType == GROUP_MEMBERS_INHERITED || DataType == GROUP_MEMBERS_ALL_COUNT)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "objectsid";
				// Restores the given label instead of the LDAP name for these types, as in the
				// membership block.
				if (Options.ShowLDAPNameOnly)
				{
					DisplayName = Convert.ToString(displayName);
				}
			}
			// Both logon kinds list four extra attributes: the logon timestamp, creation time,
			// password-set time and account type.
			if (DataType == LAST_LOGON_DC || DataType == LAST_LOGON)
			{
				ExtraNames = new string[4];
				ExtraNames[0] = "lastlogontimestamp";
				ExtraNames[1] = "whencreated";
				ExtraNames[2] = "pwdlastset";
				ExtraNames[3] = "samaccounttype";
			}
			// The bad password count type lists the time attribute, and the bad password time type
			// below lists the count attribute.
			if (DataType == BAD_PWD_COUNT)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "badpasswordtime";
			}
			if (DataType == BAD_PWD_TIME)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "badpwdcount";
			}
			// Manager-related kinds list managedBy as an extra attribute and keep their given
			// label.
			if (DataType == MANAGER_ACC_TYPE || DataType == MANAGER_DESC ||
				DataType == MANAGER)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "managedBy";
				if (Options.ShowLDAPNameOnly)
				{
					DisplayName = Convert.ToString(displayName);
				}
			}
			// Managed-account kinds list the object's own DN.
			if (DataType == MANAGED_ACC || DataType == MANAGED_ACC_COUNT)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "distinguishedname";
			}
			// LDAP attribute names are case-insensitive, so mixed-case entries such as
			// sAMAccountType here are equivalent to the lowercase ones used elsewhere.
			if (DataType == EXCH_OBJECT_TYPE)
			{
				ExtraNames = new string[2];
				ExtraNames[0] = "sAMAccountType";
				ExtraNames[1] = "objectClass";
			}
			// The password expiry type lists both the account flags and the password-set time.
			if (DataType == PASS_EXPIRE)
			{
				ExtraNames = new string[2];
				ExtraNames[0] = "userAccountControl";
				ExtraNames[1] = "pwdLastSet";
			}
			if (DataType == MUST_CHANGE_PWD_NEXT_LGN)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "userAccountControl";
			}
			// Both IP kinds list the DNS host name as their extra attribute.
			if (DataType == IP_V4 || DataType == IP_V6)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "dnshostname";
			}
			// Parent kinds list the object's DN and keep their given label.
			if (DataType == PARENT_OU || DataType == PARENT_CONTAINER || DataType == PARENT_NAME)
			{
				ExtraNames = new string[1];
				ExtraNames[0] = "distinguishedname";
				if (Options.ShowLDAPNameOnly)
				{
					DisplayName = Convert.ToString(displayName);
				}
			}
			// This type lists both authOrig and unauthOrig as extra attributes.
			if (DataType == ACCEPT_MSG_EVERYONE)
			{
				ExtraNames = new string[2];
				ExtraNames[0] = "authOrig";
				ExtraNames[1] = "unauthOrig";				
			}
			// GPO link kinds get no ExtraNames; only their label is restored.
			if (DataType == GPO_LINKED_OBJECTS || DataType == GPO_LINKED_SITES 
				|| DataType == GPO_LINKED_OU || DataType == GPO_LINKED_DOMAIN)
			{				
				if (Options.ShowLDAPNameOnly)
				{
					DisplayName = Convert.ToString(displayName);
				}
			}


		}

		/// <summary>
		/// The listed set of types is the same as the set in UseDateControls. LAST_LOGON_DC is not
		/// included, so it is not treated as a date here.
		/// </summary>
		public static bool IsDateTime(int dType)
        {
			return dType == DATE_TYPE || dType == ADDATE_TYPE || dType == LAST_LOGON
				|| dType == BAD_PWD_TIME || dType == PASS_EXPIRE || dType == ACC_EXPIRE 
				|| dType == LAST_LOGON;
        }

		/// <summary>
		/// Types shown as a yes/no choice. The userAccountControl-named codes (22 to 41) are not
		/// listed here.
		/// </summary>
		public static bool UseBoolCB(int dataType)
        {
			return (dataType == BOOL_TYPE || dataType == HAVE_EXTERNAL_MEMBERS ||
					dataType == HAS_PHOTO || dataType == HAS_GPO 
					|| dataType == MUST_CHANGE_PWD_NEXT_LGN || dataType == IS_DC
					|| dataType == EXCH_OWA || dataType == EXCH_POP3
					|| dataType == EXCH_IMAP4 || dataType == EXCH_MAPI
					|| dataType == IS_DOMAIN_USER || dataType == IS_DOMAIN_GUEST
					|| dataType == HAVE_GROUP_MEMBERSHIPS || dataType == PROTECTED_FROM_DELETION
					|| dataType == ACCOUNT_NEVER_EXPIRES || dataType == ACCEPT_MSG_EVERYONE
					|| dataType == OMA_STATE || dataType == EXC_POL_EXC );
        }

		/// <summary>
		/// Types whose values are counts or integers. Some of these also satisfy
		/// UseTextBoxControls; INT_TYPE, for example, is true in both.
		/// </summary>
		public static bool IsInt(int dataType)
        {
			return (dataType == INT_TYPE || dataType == VERSION_TYPE_PC || dataType == VERSION_TYPE_USER 
						|| dataType == GROUP_MEMBERS_COUNT || dataType == MANAGED_ACC_COUNT
						|| dataType == CHILD_COUNT|| dataType == CHILD_COUNT_GROUP 
						|| dataType == CHILD_COUNT_PC|| dataType == CHILD_COUNT_USER
						|| dataType == BAD_PWD_COUNT|| dataType == GROUP_MEMBERS_ALL_COUNT
						|| dataType == GROUP_MEMBERSHIP_COUNT);
        }

		/// <summary>
		/// The eight MEMBER_* kinds. GROUP_MEMBERSHIP_COUNT is grouped with them in the constructor
		/// but is left out here, so it is true in IsInt instead.
		/// </summary>
		public static bool IsMembershipType(int dataType)
        {
			return (dataType == MEMBER_DIRECT || dataType == MEMBER_INHERITED || dataType == MEMBER_ALL
						|| dataType == MEMBER_UNIVERSAL || dataType == MEMBER_DISTRIBUTION || dataType == MEMBER_DOMAIN_LOCAL
						|| dataType == MEMBER_SECURITY || dataType == MEMBER_GLOBAL);
        }

		/// <summary>
		/// Types edited as free text. The predicates are independent, so one code can be true in
		/// several of them; LAST_LOGON_DC is true here but false in both date checks.
		/// </summary>
		public static bool UseTextBoxControls(int dataType)
        {
			return (dataType == STRING_TYPE || dataType == INT_TYPE
					   || dataType == SID_TYPE || dataType == VERSION_TYPE_PC
					   || dataType == VERSION_TYPE_USER || dataType == GROUP_MEMBERS_COUNT
					   || dataType == MANAGER_ACC_TYPE || dataType == MANAGER_DESC
					   || dataType == MANAGED_ACC_COUNT || dataType == GPO_LINKED 
					   || dataType == CHILD_COUNT || dataType == BAD_PWD_COUNT
					   || dataType == LAST_LOGON_DC || dataType == GROUP_MEMBERS_ALL_COUNT
					   || dataType == CHILD_COUNT_GROUP || dataType == CHILD_COUNT_PC
					   || dataType == CHILD_COUNT_USER || dataType == GROUP_MEMBERSHIP_COUNT
					   || dataType == GPO_LINKED_OBJECTS || dataType == GPO_LINKED_SITES 
					   || dataType == GPO_LINKED_OU || dataType == GPO_LINKED_DOMAIN
					   || dataType == IP_V4 || dataType == IP_V6
					   || dataType == TERM_SERV_HOME_DIR || dataType == TERM_SERV_PROFILE_PATH );

        }

		/// <summary>
		/// Types whose values are DNs or object references. This includes both IsMembershipType and
		/// IsMemberType, so changing either of those changes this result too.
		/// </summary>
		public static bool UseADOControls(int dataType)
        {
			return (dataType == PRGROUP_TYPE || dataType == DN_TYPE 
						|| dataType == MULTI_DN_TYPE || IsMembershipType(dataType) 
						|| IsMemberType(dataType) || dataType == MANAGER
						|| dataType == MANAGED_ACC || dataType == EXCH_ALT_RECP
						|| dataType == EXCH_SERVER );
        }

		/// <summary>
		/// The three parent kinds, which also get distinguishedname as their extra attribute in the
		/// constructor.
		/// </summary>
		public static bool UseContainerControls(int dataType)
        {
			return (dataType == PARENT_NAME || dataType == PARENT_CONTAINER
					|| dataType == PARENT_OU);
        }

		/// <summary>
		/// The group-member list kinds, but not their count variants.
		/// </summary>
		public static bool IsMemberType(int dataType)
        {
			return (dataType == GROUP_MEMBERS || dataType == GROUP_MEMBERS_ALL || dataType == GROUP_MEMBERS_INHERITED);
        }

		/// <summary>
		/// Same set as IsDateTime.
		/// </summary>
		public static bool UseDateControls(int dataType)
        {
			return (dataType == DATE_TYPE || dataType == ADDATE_TYPE
					   || dataType == ACC_EXPIRE || dataType == PASS_EXPIRE 
					   || dataType == LAST_LOGON || dataType == BAD_PWD_TIME );
        }
		
		//this is special for LDAP filters
		public static bool EmptyLdapFilter(int dataType)
        {
			// Most of the listed types are derived kinds that either get ExtraNames in the
			// constructor or are counts and flags. A type added to the constructor groups is not
			// added here automatically.
			return (dataType == MEMBER_INHERITED || dataType == MEMBER_ALL
					   || dataType == VERSION_TYPE_USER || dataType == VERSION_TYPE_PC
					   || dataType == HAVE_EXTERNAL_MEMBERS || dataType == GROUP_MEMBERS
					   || dataType == GROUP_MEMBERS_ALL || dataType == GROUP_MEMBERS_INHERITED
					   || dataType == GROUP_MEMBERS_COUNT || dataType == MANAGER_ACC_TYPE
					   || dataType == MANAGER_DESC || dataType == MANAGED_ACC_COUNT
					   || dataType == MANAGED_ACC
					   || dataType == EXCH_IMAP4 || dataType == EXCH_MAPI
					   || dataType == EXCH_OWA || dataType == EXCH_POP3
					   || dataType == PASS_EXPIRE
					   || dataType == HAS_PHOTO || dataType == HAS_GPO
					   || dataType == GPO_LINKED || dataType == CHILD_COUNT
					   || dataType == CHILD_COUNT_GROUP || dataType == CHILD_COUNT_PC
					   || dataType ==  CHILD_COUNT_USER || dataType == DIAL_IN
					   || dataType == LAST_LOGON || dataType == LAST_LOGON_DC
					   || dataType == LOCKOUT || dataType == GROUP_MEMBERS_ALL_COUNT
					   || dataType == MUST_CHANGE_PWD_NEXT_LGN || dataType == GROUP_MEMBERSHIP_COUNT
					   || dataType == PROTECTED_FROM_DELETION 
					   || dataType == GPO_LINKED_OBJECTS || dataType == GPO_LINKED_SITES 
					   || dataType == GPO_LINKED_OU || dataType == GPO_LINKED_DOMAIN
					   || dataType == PARENT_OU || dataType == PARENT_CONTAINER
					   || dataType == PARENT_NAME || dataType == BAD_PWD_TIME
					   || dataType == BAD_PWD_COUNT || dataType == IP_V6
					   || dataType == IP_V4 || dataType == TERM_SERV_HOME_DIR
					   || dataType == TERM_SERV_PROFILE_PATH);

        }

		/// <summary>
		/// List controls that display objects through ToString show this label, including any "
		/// (Pro only)" suffix.
		/// </summary>
		public override string ToString()
        {
			return DisplayName;
        }

		/// <summary>
		/// Matches the whole value exactly; any value not in the cases returns an empty string.
		/// SAM_NORMAL_USER_ACCOUNT, which equals SAM_USER_OBJECT, returns "User object".
		/// </summary>
		public static string GetSamAccType(int value)
		{			
			switch (value)
			{
				case SAM_DOMAIN_OBJECT:
					return "Domain object";
				case SAM_GROUP_OBJECT:
					return "Group object";
				case SAM_NON_SECURITY_GROUP_OBJECT:
					return "Group object that is not used for authorization context generation";
				case SAM_ALIAS_OBJECT:
					return "Alias object";
				case SAM_NON_SECURITY_ALIAS_OBJECT:
					return "Alias object that is not used for authorization context generation";
				case SAM_USER_OBJECT:
					return "User object";
				case SAM_MACHINE_ACCOUNT:
					return "Computer object";
				case SAM_TRUST_ACCOUNT:
					return "User object that is used for domain trusts";
				case SAM_APP_BASIC_GROUP:
					return "Application-defined group";
				case SAM_APP_QUERY_GROUP:
					return "Application-defined group whose members are determined by the results of a query";
				case SAM_ACCOUNT_TYPE_MAX:
					return "SAM_ACCOUNT_TYPE_MAX";
				default:					
					return "";
			}
		}

		/// <summary>
		/// Builds label/value pairs in declaration order, with each label taken from GetSamAccType.
		/// </summary>
		public static List<KeyValuePair<string, int>> GetSamAccTypes()
		{ //https://msdn.microsoft.com/en-us/library/cc245483.aspx
			return new List<KeyValuePair<string, int>>
				{
					new KeyValuePair<string, int>(GetSamAccType(SAM_DOMAIN_OBJECT), SAM_DOMAIN_OBJECT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_GROUP_OBJECT), SAM_GROUP_OBJECT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_NON_SECURITY_GROUP_OBJECT), SAM_NON_SECURITY_GROUP_OBJECT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_ALIAS_OBJECT), SAM_ALIAS_OBJECT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_NON_SECURITY_ALIAS_OBJECT), SAM_NON_SECURITY_ALIAS_OBJECT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_USER_OBJECT), SAM_USER_OBJECT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_MACHINE_ACCOUNT), SAM_MACHINE_ACCOUNT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_TRUST_ACCOUNT), SAM_TRUST_ACCOUNT),
					new KeyValuePair<string, int>(GetSamAccType(SAM_APP_BASIC_GROUP), SAM_APP_BASIC_GROUP),
					new KeyValuePair<string, int>(GetSamAccType(SAM_APP_QUERY_GROUP), SAM_APP_QUERY_GROUP),
					new KeyValuePair<string, int>(GetSamAccType(SAM_ACCOUNT_TYPE_MAX), SAM_ACCOUNT_TYPE_MAX)
				};
		}

		/// <summary>
		/// Both values are widened from int, so the security entry holds -2147483648 and the
		/// distribution entry holds 0.
		/// </summary>
		public static List<KeyValuePair<string, long>> GetGroupTypes()
		{
			return new List<KeyValuePair<string, long>>
			{
				new KeyValuePair<string, long>(GetGroupType(GROUP_TYPE_SECURITY), GROUP_TYPE_SECURITY),
				new KeyValuePair<string, long>(GetGroupType(GROUP_TYPE_DISTRIBUTION), GROUP_TYPE_DISTRIBUTION)
			};
		}

		
		/// <summary>
		/// Each entry holds a single bit, so its label from GetSysFlag is exactly one name.
		/// </summary>
		public static List<KeyValuePair<string, long>> GetSysFlags()
		{
			return new List<KeyValuePair<string, long>>
			{
				new KeyValuePair<string, long>(GetSysFlag(NOT_REPLICATED), NOT_REPLICATED),
				new KeyValuePair<string, long>(GetSysFlag(GC_REPLICATED), GC_REPLICATED),
				new KeyValuePair<string, long>(GetSysFlag(CONSTRUCTED), CONSTRUCTED),
				new KeyValuePair<string, long>(GetSysFlag(CAT_1_OBJECT), CAT_1_OBJECT),
				new KeyValuePair<string, long>(GetSysFlag(CANNOT_MOVE), CANNOT_MOVE),
				new KeyValuePair<string, long>(GetSysFlag(DELETED_IMM), DELETED_IMM),
				new KeyValuePair<string, long>(GetSysFlag(CANNOT_RENAME), CANNOT_RENAME),
				new KeyValuePair<string, long>(GetSysFlag(CAN_MOVE_REST), CAN_MOVE_REST),
				new KeyValuePair<string, long>(GetSysFlag(CAN_MOVE), CAN_MOVE),
				new KeyValuePair<string, long>(GetSysFlag(CAN_RENAME), CAN_RENAME),
				new KeyValuePair<string, long>(GetSysFlag(CANNOT_DELETE), CANNOT_DELETE)
			};
		}

		/// <summary>
		/// Tests each bit in a fixed order and joins the matching names with "|". For example,
		/// 0x0C000000 gives "Cannot be moved|Cannot be renamed", and 0 gives an empty string.
		/// </summary>
		public static string GetSysFlag(long value)
        {
			string str = "";			
			string separator = "|";
			if ((NOT_REPLICATED & value) == NOT_REPLICATED)
			{
				str = str + ((str.Length > 0)?separator:"") + "Not replicated";
			}
			if ((GC_REPLICATED & value) == GC_REPLICATED)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Replicated to the GC";
			}
			if ((CONSTRUCTED & value) == CONSTRUCTED)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Constructed";
			}
			if ((CAT_1_OBJECT & value) == CAT_1_OBJECT)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Category 1 object";
			}
			if ((CANNOT_MOVE & value) == CANNOT_MOVE)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Cannot be moved";
			}
			if ((DELETED_IMM & value) == DELETED_IMM)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Deleted immediately";
			}
			if ((CANNOT_RENAME & value) == CANNOT_RENAME)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Cannot be renamed";
			}
			if ((CAN_MOVE_REST & value) == CAN_MOVE_REST)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Can be moved with restrictions";
			}
			if ((CAN_MOVE & value) == CAN_MOVE)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Can be moved";
			}
			if ((CAN_RENAME & value) == CAN_RENAME)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Can be renamed";
			}
			if ((CANNOT_DELETE & value) == CANNOT_DELETE)
			{
				str = str + ((str.Length > 0) ? separator : "") + "Cannot be deleted";
			}


			return str;
		}

		/// <summary>
		/// Only bit 31 is tested. A groupType of -2147483646 (0x80000002 as int, widened to long)
		/// gives "Security", and 2 gives "Distribution". For Security to match, the value must
		/// carry the sign-extended form, meaning it was read as an int before widening.
		/// </summary>
		public static string GetGroupType(long value)
		{			
			if ((value & GROUP_TYPE_SECURITY) == GROUP_TYPE_SECURITY)
			{
				return "Security";
			}
			if ((value & GROUP_TYPE_SECURITY) != GROUP_TYPE_SECURITY)
			{
				return "Distribution";
			}
			return "";
		}

		/// <summary>
		/// Label/value pairs for the four scope bits, in bit order.
		/// </summary>
		public static List<KeyValuePair<string, int>> GetGroupScopes()
		{
			return new List<KeyValuePair<string, int>>
			{
				new KeyValuePair<string, int>(GetGroupScope(GROUP_SCOPE_BUILT_IN), GROUP_SCOPE_BUILT_IN),
				new KeyValuePair<string, int>(GetGroupScope(GROUP_SCOPE_GLOBAL), GROUP_SCOPE_GLOBAL),
				new KeyValuePair<string, int>(GetGroupScope(GROUP_SCOPE_LOCAL), GROUP_SCOPE_LOCAL),
				new KeyValuePair<string, int>(GetGroupScope(GROUP_SCOPE_UNIVERSAL), GROUP_SCOPE_UNIVERSAL)
			};
		}

		/// <summary>
		/// Returns the first matching bit in the order built-in, global, local, universal. For
		/// example, 0x80000004 gives "Domain Local", and a value with no scope bits gives an empty
		/// string.
		/// </summary>
		public static string GetGroupScope(int value)
		{
			if ((value & GROUP_SCOPE_BUILT_IN) ==  GROUP_SCOPE_BUILT_IN)
			{
				return "Built-in";
			}
			if ((value & GROUP_SCOPE_GLOBAL) == GROUP_SCOPE_GLOBAL)
			{
				return "Global";
			}
			if ((value & GROUP_SCOPE_LOCAL) == GROUP_SCOPE_LOCAL)
			{
				return "Domain Local";
			}
			if ((value & GROUP_SCOPE_UNIVERSAL) == GROUP_SCOPE_UNIVERSAL)
			{
				return "Universal";
			}
			return "";
		}

		/// <summary>
		/// Label/value pairs for the four GPO states, each label taken from GetGPOState.
		/// </summary>
		public static List<KeyValuePair<string, int>> GetGPOStates()
		{
			return new List<KeyValuePair<string, int>>
			{
				new KeyValuePair<string, int>(GetGPOState(GPO_STATE_ENABLED), GPO_STATE_ENABLED),
				new KeyValuePair<string, int>(GetGPOState(GPO_STATE_USER_DISABLED), GPO_STATE_USER_DISABLED),
				new KeyValuePair<string, int>(GetGPOState(GPO_STATE_PC_DISABLED), GPO_STATE_PC_DISABLED),
				new KeyValuePair<string, int>(GetGPOState(GPO_STATE_DISABLED), GPO_STATE_DISABLED)
			};
		}

		/// <summary>
		/// Exact match only; any other value falls through to an empty string.
		/// </summary>
		public static string GetGPOState(int value)
        {
			switch (value)
            {
				case GPO_STATE_ENABLED:
					return "Enabled";
				case GPO_STATE_USER_DISABLED:
					return "User configuration is disabled";
				case GPO_STATE_PC_DISABLED:
					return "Computer configuration is disabled";
				case GPO_STATE_DISABLED:
					return "All settings disabled";
				default:
					break;
            }
			return "";
        }

		/// <summary>
		/// The actual userAccountControl bit values; these are not the data type codes of the same
		/// names declared above. For example, 0x0202 (514) decodes to ACCOUNTDISABLE |
		/// NORMAL_ACCOUNT.
		/// </summary>
		[FlagsAttribute]
		public enum UserAccountControl : int
		{
			SCRIPT                              = 0x0001,
			ACCOUNTDISABLE                      = 0x0002,
			HOMEDIR_REQUIRED                    = 0x0008,
			LOCKOUT                             = 0x0010,
			PASSWD_NOTREQD                      = 0x0020,
			PASSWD_CANT_CHANGE                  = 0x0040,
			ENCRYPTED_TEXT_PASSWORD_ALLOWED     = 0x0080,
			TEMP_DUPLICATE_ACCOUNT              = 0x0100,
			NORMAL_ACCOUNT                      = 0x0200,
			INTERDOMAIN_TRUST_ACCOUNT           = 0x0800,
			WORKSTATION_TRUST_ACCOUNT           = 0x1000,
			SERVER_TRUST_ACCOUNT                = 0x2000,
			Unused1                             = 0x4000,
			Unused2                             = 0x8000,
			DONT_EXPIRE_PASSWD                  = 0x10000,
			MNS_LOGON_ACCOUNT                   = 0x20000,
			SMARTCARD_REQUIRED                  = 0x40000,
			TRUSTED_FOR_DELEGATION              = 0x80000,
			NOT_DELEGATED                       = 0x100000,
			USE_DES_KEY_ONLY                    = 0x200000,
			DONT_REQUIRE_PREAUTH                = 0x400000,
			PASSWORD_EXPIRED                    = 0x800000,
			TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION = 0x1000000,
			PARTIAL_SECRETS_ACCOUNT             = 0x04000000,
			USE_AES_KEYS =						 0x8000000
		}


	}


}
