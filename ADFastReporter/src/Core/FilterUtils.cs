/*
 * Turns a report form's saved filter tree into an LDAP search filter, and afterwards checks each
 * found record against the criteria that filter cannot express. GetFilterParams is the entry point
 * for a search. It stores the root directory entry, builds the LDAP string by recursing through
 * GetGroupFilter and GetLdapFilter, loads the same tree again with GetFilterTree, and fills a
 * FilterParams with the flags and field lists the search needs. After the search, DoLocalFilter
 * walks that tree for each record and uses DoLocalCriteria only on criteria marked LocalFilter or
 * lying under an OR group that holds one, because GetGroupFilter leaves out the LDAP clause of
 * such groups. Every group is read through LoadGroup in its own service scope, and GetTextFilter
 * and GetTextFilterForNotSaved render the same trees as readable text.
 */
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;

namespace ADFastReporter.Core
{
    /// <summary>
    /// Утилиты для фильтров
    /// </summary>
    public class FilterUtils
    {
        private readonly IServiceScopeFactory _scopeFactory; // контексты бд создаются на каждое чтение (класс - singleton)
        private readonly ILogger<FilterUtils> _log;
        /// <summary>
        /// Generalized-time layout with one fractional digit and a literal Z. Callers always
        /// convert to UTC first, so a moment renders as fourteen digits, a dot, a tenth-of-second
        /// digit and Z.
        /// </summary>
        private const string DATE_FORMAT = "yyyyMMddHHmmss.f'Z'";
        /// <summary>
        /// Placed between an attribute name and "=value", so a term reads
        /// (attribute:1.2.840.113556.1.4.803:=bits) and matches when all the given bits are set in
        /// the attribute.
        /// </summary>
        private const string bitwiseCompare = ":1.2.840.113556.1.4.803:"; // для поиска включений по битовой маске (sysFlag, groupType,userAccountControl)
        /// <summary>
        /// Root entry of the domain, used by the SID lookups for PRGROUP_TYPE and MEMBER_DIRECT
        /// criteria. GetFilterParams sets it before building any clause. Since the instance is
        /// shared, a direct call to GetLdapFilter sees whatever root the last GetFilterParams call
        /// stored.
        /// </summary>
        private DirectoryEntry adEntry;

        public FilterUtils(ILogger<FilterUtils> log, IServiceScopeFactory scopeFactory)
        {
            _log = log;
            _scopeFactory = scopeFactory;
        }

        /// <summary>
        /// Reads one saved filter group with its criteria and their fields. AsNoTracking loads a
        /// detached snapshot, so editing the result writes nothing back.
        /// </summary>
        private FilterGroup LoadGroup(int filterGroupId)
        {
            // Each call opens and disposes its own scope and context, so a recursive walk runs one
            // query per group. The eager Include/ThenInclude loads criteria and their fields
            // before disposal, so they stay readable afterwards. FirstOrDefault gives null for an
            // unknown id.
            using var scope = _scopeFactory.CreateScope();
            return scope.ServiceProvider.GetRequiredService<ReadonlySQLiteDBContext>().FilterGroup
            .AsNoTracking()
            .Include(group => group.Criterias)
            .ThenInclude(criteria => criteria.Field)
            .FirstOrDefault(x => x.Id == filterGroupId);
        }

        /// <summary>
        /// Базовый фильтр по типу отчета
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="includeDeletedObjects"></param>
        /// <returns></returns>
        private string GetBaseFilter(ReportFields.ReportTypes baseType, bool includeDeletedObjects)
        {
            // Returns bare terms without an enclosing operator; GetFilterParams wraps them in
            // "(&...)" together with the group clause. The deleted-objects branches test
            // objectClass, and the user branch returns three terms that the caller's "(&" joins.
            // Otherwise the branches test objectCategory or sAMAccountType. Exchange, contact and
            // printer reports use the same term either way, and an unknown type adds no base term.
            switch (baseType)
            {
                case ReportFields.ReportTypes.USERS_TYPE_ID:
                    if (includeDeletedObjects)
                    {
                        return "(objectClass=user)(objectClass=person)(!(objectClass=computer))";
                    }
                    else
                    {
                        return "(sAMAccountType=805306368)";
                    }
                case ReportFields.ReportTypes.PC_TYPE_ID:
                    if (includeDeletedObjects)
                    {
                        return "(objectClass=computer)";
                    }
                    else
                    {
                        return "(objectCategory=computer)";
                    }
                case ReportFields.ReportTypes.GROUPS_TYPE_ID:
                    if (includeDeletedObjects)
                    {
                        return "(objectClass=group)";
                    }
                    else
                    {
                        return "(objectCategory=group)";
                    }
                case ReportFields.ReportTypes.EX_TYPE_ID:
                    return "(|(sAMAccountType=805306368)(objectCategory=group)(objectClass=contact))";
                case ReportFields.ReportTypes.CONTACTS_TYPE_ID:
                    return "(objectClass=contact)";
                case ReportFields.ReportTypes.PRINTERS_TYPE_ID:
                    return "(objectClass=printQueue)";
                case ReportFields.ReportTypes.GPO_TYPE_ID:
                    if (includeDeletedObjects)
                    {
                        return "(objectClass=groupPolicyContainer)";
                    }
                    else
                    {
                        return "(objectCategory=groupPolicyContainer)";
                    }
                case ReportFields.ReportTypes.OU_TYPE_ID:
                    if (includeDeletedObjects)
                    {
                        return "(objectClass=organizationalUnit)";
                    }
                    else
                    {
                        return "(objectCategory=organizationalUnit)";
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// Проверка необходимости локальной фильтрации в группе
        /// Рекурсивный метод
        /// </summary>
        /// <param name="filterGroupId"></param>
        /// <returns></returns>
        private bool NeedLocalFiltering(int filterGroupId)
        {
            // Reports whether any criteria at any depth has LocalFilter. A nested group's answer
            // replaces the flag, and the loop stops at the first true. Example: criteria [sub
            // group without local criteria, plain LocalFilter criteria] gives false after the
            // first and true after the second, then breaks. An unknown id gives false.
            bool localFilterNeeded = false;

            var filterGroup = LoadGroup(filterGroupId);
            if (filterGroup != null)
            {
                foreach (FilterCriteria crit in filterGroup.Criterias)
                {
                    // если фильтр группа содержит вложенную фильтр группу, то проверяем вложенную
                    if ((crit.SubFilterGroupId != null))
                        localFilterNeeded = NeedLocalFiltering(crit.SubFilterGroupId.Value);

                    // если фильтр содержит LocalFilter, то включаем локальную фильтрацию
                    else if (crit.LocalFilter)
                        localFilterNeeded = true;

                    // прерываем цикл
                    if (localFilterNeeded) break;
                }
            }

            return localFilterNeeded;
        }

        /// <summary>
        /// Получение фильтра по ID группы фильтрации
        /// Рекурсивный метод
        /// </summary>
        /// <param name="filterGroupId"></param>
        /// <returns></returns>
        private GroupFilter GetGroupFilter(int filterGroupId, ReportFields.ReportTypes baseType)
        {
            _log.LogDebug("GetGroupFilter - filterGroupId = " + filterGroupId);
            // Starting values for a group with no criteria: base filter kept, no GC, no local
            // checking. The loop below can only switch each flag toward the stricter side.
            bool useBaseFilter = true;
            bool requiresGC = false;
            bool needLocalFiltering = false;

            var filterGroup = LoadGroup(filterGroupId);

            StringBuilder criterias = new StringBuilder();
            if (filterGroup != null)
            {
                // Terms are appended in stored criteria order. Criteria whose GetLdapFilter result
                // is "" leave no trace, so the group clause may hold fewer terms than the group
                // has criteria.
                foreach (FilterCriteria crit in filterGroup.Criterias)
                {
                    // если фильтр группа содержит вложенную фильтр группу, то добавляем вложенную фильтрацию в критерии
                    if ((crit.SubFilterGroupId != null))
                    {
                        // A sub group's flags spread upward. If any nested level turns off the
                        // base filter, needs GC or needs local filtering, the whole tree does too.
                        // An empty sub group adds an empty string, so it leaves no term.
                        var group = GetGroupFilter(crit.SubFilterGroupId.Value, baseType);
                        if (!group.UseBaseFilter)
                            useBaseFilter = false;
                        if (group.RequiresGC)
                            requiresGC = true;
                        if (group.NeedLocalFiltering)
                            needLocalFiltering = true;
                        criterias.Append(group.LdapString);
                    }

                    // простая критерия (по простому полю отчета)
                    else
                    {
                        // если фильтрация по типу объекта, то базовый фильтр более не используется
                        if (crit.Field.DataType == FieldDataTypes.EXCH_OBJECT_TYPE)
                            useBaseFilter = false;

                        // если поле требует GC, то включаем обращение в GC
                        if (crit.Field.UseGC)
                            requiresGC = true;

                        // A LocalFilter criteria still goes through GetLdapFilter below. That
                        // method returns "" for it only on MULTI_DN fields, so other types can add
                        // both an LDAP term and a later local check.
                        if (crit.LocalFilter)
                            needLocalFiltering = true;

                        // добавляем критирий в фильтрацию
                        criterias.Append(GetLdapFilter(crit, baseType));
                    }
                }

                // An OR group that holds a criteria checked after the search is checked there as a
                // whole: its LDAP clause would drop the records that only that criteria keeps.
                if (filterGroup.Condition != FilterGroupCondition.AND && needLocalFiltering)
                    criterias.Clear();

                // если есть какие-то критерии, то добавляем в начало "(& или (|" и в конец ")"
                if (criterias.Length > 0)
                {
                    // Example: an AND group whose criteria gave (a=1) and (b=2) becomes
                    // (&(a=1)(b=2)), and one term becomes (&(a=1)). A group with no terms, or an
                    // OR group cleared above, returns "" rather than "(&)", so the parent skips
                    // it.
                    criterias.Insert(0, "(" + GetConditionFilter(filterGroup.Condition));
                    criterias.Append(")");
                }
            }
            // When the group id is unknown, this logs and returns an empty string with the default
            // flags.
            _log.LogDebug("GetGroupFilter = " + criterias.ToString() + "; UseBaseFilter = " + useBaseFilter + "; RequiresGC = "+ requiresGC);
            return new GroupFilter
            {
                LdapString = criterias.ToString(),
                UseBaseFilter = useBaseFilter,
                RequiresGC = requiresGC,
                NeedLocalFiltering = needLocalFiltering
            };
        }

        /// <summary>
        /// Получения условия группы  фильтров
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        private string GetConditionFilter(FilterGroupCondition condition)
        {
            // Only AND maps to "&"; every other condition value is written as OR.
            switch (condition)
            {
                case FilterGroupCondition.AND:
                    return "&";
                default:
                    return "|";
            }
        }

        /// <summary>
        /// Получение фильтра LDAP по критерию фильтрации
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public string GetLdapFilter(FilterCriteria criteria, ReportFields.ReportTypes baseType)
        {
            // Builds one parenthesized LDAP term for a leaf criteria, or "" when it has none,
            // which the enclosing group skips. The checks run in a fixed order: types with no
            // directory form first, then boolean-style types that return fixed templates. Next
            // come rewrites of critVal, critName, compMask and reverseFilter for group, scope and
            // manager fields, and finally the switch on the operation, which applies those
            // rewrites.
            _log.LogDebug("GetLdapFilter for " + criteria.Id);
            BaseReportField field = criteria.Field;

            // Data types with no directory equivalent contribute an empty string, which the
            // enclosing group simply skips; so does a text in a DN list, checked after the search.
            if (FieldUtils.EmptyLdapFilter(field.DataType) || (field.DataType == FieldDataTypes.MULTI_DN_TYPE && criteria.LocalFilter))
                return string.Empty;

            // critVal is the escaped value and critName the attribute name; later steps may
            // replace either. The date branches, the SID lookups, the list file path and the
            // integer Greater/Less terms read criteria.Value directly instead.
            string critVal = ADHelper.FixLdapSpecialChars(criteria.Value); //исправляем спецсимволы на HEX
            string critName = field.Name;

            // Особые типы данных
            // Allow filtering by UAC bits simply using filter value True/False
            if (field.DataType >= FieldDataTypes.SCRIPT && field.DataType <= FieldDataTypes.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION)
            {
                // The range test relies on the enum order of FieldDataTypes from SCRIPT to
                // TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION. Each case ANDs the field with its
                // userAccountControl bit, for example (name:1.2.840.113556.1.4.803:=bit). A type
                // inside the range with no case leaves uacResult empty and returns "".
                string uacResult = "";
                switch (field.DataType)
                {
                    case FieldDataTypes.SCRIPT:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.SCRIPT)) + ")";
                        break;
                    case FieldDataTypes.ACCOUNTDISABLE:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.ACCOUNTDISABLE)) + ")";
                        break;
                    case FieldDataTypes.HOMEDIR_REQUIRED:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.HOMEDIR_REQUIRED)) + ")";
                        break;
                    case FieldDataTypes.PASSWD_NOTREQD:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.PASSWD_NOTREQD)) + ")";
                        break;
                    case FieldDataTypes.PASSWD_CANT_CHANGE:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.PASSWD_CANT_CHANGE)) + ")";
                        break;
                    case FieldDataTypes.ENCRYPTED_TEXT_PASSWORD_ALLOWED:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.ENCRYPTED_TEXT_PASSWORD_ALLOWED)) + ")";
                        break;
                    case FieldDataTypes.TEMP_DUPLICATE_ACCOUNT:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.TEMP_DUPLICATE_ACCOUNT)) + ")";
                        break;
                    case FieldDataTypes.INTERDOMAIN_TRUST_ACCOUNT:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.INTERDOMAIN_TRUST_ACCOUNT)) + ")";
                        break;
                    case FieldDataTypes.WORKSTATION_TRUST_ACCOUNT:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.WORKSTATION_TRUST_ACCOUNT)) + ")";
                        break;
                    case FieldDataTypes.SERVER_TRUST_ACCOUNT:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.SERVER_TRUST_ACCOUNT)) + ")";
                        break;
                    case FieldDataTypes.DONT_EXPIRE_PASSWD:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.DONT_EXPIRE_PASSWD)) + ")";
                        break;
                    case FieldDataTypes.SMARTCARD_REQUIRED:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.SMARTCARD_REQUIRED)) + ")";
                        break;
                    case FieldDataTypes.TRUSTED_FOR_DELEGATION:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.TRUSTED_FOR_DELEGATION)) + ")";
                        break;
                    case FieldDataTypes.NOT_DELEGATED:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.NOT_DELEGATED)) + ")";
                        break;
                    case FieldDataTypes.USE_DES_KEY_ONLY:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.USE_DES_KEY_ONLY)) + ")";
                        break;
                    case FieldDataTypes.DONT_REQUIRE_PREAUTH:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.DONT_REQUIRE_PREAUTH)) + ")";
                        break;
                    case FieldDataTypes.PASSWORD_EXPIRED:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.PASSWORD_EXPIRED)) + ")";
                        break;
                    case FieldDataTypes.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION:
                        uacResult = @"(" + critName + bitwiseCompare + "=" + (Convert.ToInt32(FieldUtils.UserAccountControl.TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION)) + ")";
                        break;
                }

                if (string.IsNullOrEmpty(uacResult)) return ("");
                // The value is a flag rather than a comparison. "True" keeps the bit test and
                // "False" wraps it in (!...), so a False criteria matches every object with the
                // bit clear. The operation is ignored, and Convert.ToBoolean throws
                // FormatException for text other than true/false.
                if (Convert.ToBoolean(critVal) == false)
                    return ("(!" + uacResult + ")");
                else
                    return uacResult;
            }

            // Exchange Object Type шаблоны вместо значений (User,Group,Contact)
            if (field.DataType == FieldDataTypes.EXCH_OBJECT_TYPE)
            {
                // Only the exact, case-sensitive words User, Contact and Group map to a template.
                // Any other value gives "", while GetGroupFilter still drops the base filter for
                // this type.
                if (critVal == "User") return "(sAMAccountType=805306368)";
                if (critVal == "Contact") return "(objectClass=contact)";
                if (critVal == "Group") return "(objectCategory=group)";
                return "";
            }

            // IS_DC
            if (field.DataType == FieldDataTypes.IS_DC)
            {
                // True matches either of the two primaryGroupId values; false negates the whole
                // OR. The interpolated constants print as plain integers.
                if (Convert.ToBoolean(critVal))
                    return $"(|(primaryGroupId={516})(primaryGroupId={521}))";
                else
                    return $"(!(|(primaryGroupId={516})(primaryGroupId={521})))";
            }

            // IS_DOMAIN_USER
            if (field.DataType == FieldDataTypes.IS_DOMAIN_USER)
            {
                // Same pattern with a single primaryGroupId value: true tests equality, false
                // wraps it in (!...).
                if (Convert.ToBoolean(critVal))
                    return $"(primaryGroupId={513})";
                else
                    return $"(!(primaryGroupId={513}))";
            }

            // IS_DOMAIN_GUEST
            if (field.DataType == FieldDataTypes.IS_DOMAIN_GUEST)
            {
                if (Convert.ToBoolean(critVal))
                    return $"(primaryGroupId={514})";
                else
                    return $"(!(primaryGroupId={514}))";
            }

            // HAVE_GROUP_MEMBERSHIPS
            if (field.DataType == FieldDataTypes.HAVE_GROUP_MEMBERSHIPS)
            {
                // "=*" is a presence test, so true means at least one memberOf value exists and
                // false means none.
                if (Convert.ToBoolean(critVal))
                    return "(memberOf=*)";
                else
                    return "(!(memberOf=*))";
            }

            // ACCOUNT_NEVER_EXPIRES
            if (field.DataType == FieldDataTypes.ACCOUNT_NEVER_EXPIRES)
            {
                // Never expiring means 0 or the largest Int64 value. LDAP offers only >= and <=,
                // so "expires" is written as the inclusive range 1 to the largest value minus one,
                // which covers everything strictly between the two.
                if (Convert.ToBoolean(critVal))
                    return "(|(accountExpires=0)(accountExpires=9223372036854775807))";
                else
                    return "(&(accountExpires>=1)(accountExpires<=9223372036854775806))";
            }

            // ACCEPT_MSG_EVERYONE
            if (field.DataType == FieldDataTypes.ACCEPT_MSG_EVERYONE)
            {
                // True means neither restriction attribute is present; false means at least one of
                // them is.
                if (Convert.ToBoolean(critVal))
                    return "(&(!(authOrig=*))(!(unauthOrig=*)))";
                else
                    return "(|(authOrig=*)(unauthOrig=*))";
            }

            // OMA_STATE
            if (field.DataType == FieldDataTypes.OMA_STATE)
            {
                // True holds when the attribute is missing or its bit 2 is clear; false requires
                // the bit to be set, using the same bitwise rule as bitwiseCompare.
                if (Convert.ToBoolean(critVal))
                    return "(|(!(msExchOmaAdminWirelessEnable=*))(!(msExchOmaAdminWirelessEnable:1.2.840.113556.1.4.803:=2)))";
                else
                    return "(msExchOmaAdminWirelessEnable:1.2.840.113556.1.4.803:=2)";
            }

            // EXC_POL_EXC
            if (field.DataType == FieldDataTypes.EXC_POL_EXC)
            {
                // True holds when the attribute is absent; false matches only the single fixed
                // GUID value written here.
                if (Convert.ToBoolean(critVal))
                    return "(!(msExchPoliciesExcluded=*))";
                else
                    return "(msExchPoliciesExcluded={26491CFC-9E50-4857-861B-0CB8DF22B5D7})";
            }

            // Defaults give plain equality: no matching rule, no inversion. Only the group, scope
            // and sysflag branch sets compMask, and only GROUP_TYPE with value 0 sets
            // reverseFilter.
            string compMask = "";
            string compVal = "";
            bool reverseFilter = false; //если фильтр через битовые включения, то меняем знак выражения

            //PRGROUP_TYPE - dn основной группы
            //MEMBER_DIRECT - dn группы для фильтрации прямых участников
            if (field.DataType == FieldDataTypes.PRGROUP_TYPE)
            {
                // The DN is replaced entirely by the SID lookup result from the root entry, so the
                // equality term compares the attribute with that result instead of the escaped DN.
                critVal = ADHelper.GetSidFromDN(criteria.Value, this.adEntry); // находим SID группы и проставляем его как значение фильтре
            }
            if (field.DataType == FieldDataTypes.MEMBER_DIRECT)
            {
                // Here critVal keeps the escaped DN for the member attribute, and the lookup
                // result goes to compVal for the primaryGroupId half of the Contains/NotContains
                // terms.
                compVal = ADHelper.GetSidFromDN(criteria.Value, this.adEntry); // находим SID группы и проставляем его как значение фильтре
            }

            // GROUP_SCOPE (Type=4 - Builtin In -1610612736 | DomainLocal Out 4 )
            // GROUP_TYPE | SYSFLAG_TYPE
            if (field.DataType == FieldDataTypes.GROUP_SCOPE || field.DataType == FieldDataTypes.GROUP_TYPE || field.DataType == FieldDataTypes.SYSFLAG_TYPE)
            {
                // если значение -2147483648 (все группы кроме встроенных), то заменяем значение только в GROUP_TYPE
                if (field.DataType == FieldDataTypes.GROUP_TYPE && Convert.ToInt32(critVal) == 0)
                {
                    // The field type is tested first, so only GROUP_TYPE parses its value here,
                    // and a non-numeric value throws FormatException. Value 0 becomes the top bit
                    // with inversion. Equals then yields
                    // (!(name:1.2.840.113556.1.4.803:=-2147483648)) and NotEquals yields the term
                    // without (!...).
                    critVal = Int32.MinValue.ToString(); // -2147483648
                    reverseFilter = true; // включаем реверсивную фильтрацию
                }

                // если значение 4 (DomainLocal), то исключаем встроенные группы
                //Domain-Local/Built-In 4 or −1610612736
                if (field.DataType == FieldDataTypes.GROUP_SCOPE && Convert.ToInt32(critVal) == 4)
                {
                    // Splices a second term into the name and value. For Equals, "(" + "&(name" +
                    // rule + "=" + "4)(!(grouptype" + rule + "=1))" + ")" gives
                    // (&(name:rule:=4)(!(grouptype:rule:=1))), which requires bit 4 and bit 1
                    // clear.
                    critVal = critVal + ")(!(grouptype:1.2.840.113556.1.4.803:=" + 1 + "))";
                    critName = "&(" + critName;
                }

                // помещаем побитовое сравнение в фильтр
                compMask = bitwiseCompare;
            }

            //MANAGER - "managed by" поле есть только в группах, заменяем в них
            if (field.DataType == FieldDataTypes.MANAGER)
            {
                // HasFlag is true when the report type contains all bits of GROUPS_TYPE_ID or
                // OU_TYPE_ID; only then is the attribute renamed to managedBy.
                if (baseType.HasFlag(ReportFields.ReportTypes.GROUPS_TYPE_ID) || baseType.HasFlag(ReportFields.ReportTypes.OU_TYPE_ID))
                {
                    critName = "managedBy";
                }
            }

            //в зависимости от типа использеумой в фильтре операции применяем соответствующий имени поля условный оператор
            //еще подстановки
            switch (criteria.Operation)
            {
                case FilterOperations.Operations.Equals:
                case FilterOperations.Operations.Is:
                    // A date criteria means a whole day. GetDate gives that day's midnight in
                    // local time, value2 is the next midnight, and the upper bound is value2 minus
                    // one second, for example 00:00:00 to 23:59:59. DATE_TYPE fields compare
                    // generalized-time text; other date fields compare FILETIME integers (100 ns
                    // ticks since 1601 UTC).
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        var value1 = criteria.FilterOperation.GetDate(criteria.Value, false, false, false);
                        var value2 = value1.AddDays(1);
                        // т.к. фильтр на сравнение с точностью до секунды
                        // если день, то DATE_TYPE запрос до следующего дня
                        // иначе FILETIME запрос на сравнение интервалов
                        if (field.DataType == FieldDataTypes.DATE_TYPE)
                            return $"(&({critName}>={value1.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={value2.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT)}))";
                        else
                            return $"(&({critName}>={value1.ToUniversalTime().ToFileTimeUtc()})({critName}<={value2.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc()}))";
                    }
                    // Non-date equality gives (name=value), or (name:rule:=value) when compMask is
                    // set, and reverseFilter negates it.
                    if (!reverseFilter)
                        return "(" + critName + compMask + "=" + critVal + ")";
                    else
                        return "(!(" + critName + compMask + "=" + critVal + "))";

                case FilterOperations.Operations.NotEquals:
                case FilterOperations.Operations.IsNot:
                    // The same one-day range as Equals, wrapped in (!...). Objects without the
                    // attribute also match, which DoLocalCriteria mirrors for records without a
                    // date.
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        var value1 = criteria.FilterOperation.GetDate(criteria.Value, false, false, false);
                        var value2 = value1.AddDays(1);
                        if (field.DataType == FieldDataTypes.DATE_TYPE)
                            return $"(!(&({critName}>={value1.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={value2.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT)})))";
                        else
                            return $"(!(&({critName}>={value1.ToUniversalTime().ToFileTimeUtc()})({critName}<={value2.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc()})))";
                    }
                    // The mirror of Equals: the inverted case returns the plain term, so
                    // GROUP_TYPE value 0 with NotEquals requires the top bit set.
                    if (!reverseFilter)
                        return "(!(" + critName + compMask + "=" + critVal + "))";
                    else
                        return "(" + critName + compMask + "=" + critVal + ")";

                //Empty по полям с псевдонимами не работает - для них будет работать через проверку на null в самой выгрузке
                case FilterOperations.Operations.IsEmpty: return ("(!(" + critName + "=*))");
                // IsEmpty and NotEmpty use presence tests on the attribute name and ignore the
                // value.
                case FilterOperations.Operations.NotEmpty: return ("(" + critName + "=*)");
                case FilterOperations.Operations.Contains:
                    // Direct membership is checked both ways, through the member attribute holding
                    // the DN and through primaryGroupId equal to the looked-up value, joined by
                    // OR.
                    if (field.DataType == FieldDataTypes.MEMBER_DIRECT)
                    {
                        return $"(|({critName}={critVal})(primaryGroupId={compVal}))";
                    }
                    // группа безопасности дает срабатывание и в дистрибутив группе. чтобы пресечь это, используем более строгий фильтр
                    if (field.DataType == FieldDataTypes.MEMBER_DISTRIBUTION
                        || field.DataType == FieldDataTypes.MEMBER_SECURITY
                        || field.DataType == FieldDataTypes.MEMBER_DOMAIN_LOCAL
                        || field.DataType == FieldDataTypes.MEMBER_GLOBAL
                        || field.DataType == FieldDataTypes.MEMBER_UNIVERSAL)
                    {
                        // Membership types compare the whole escaped DN by equality rather than
                        // substring, so a DN that is a part of another group's DN does not match.
                        return $"({critName}={critVal})";
                    }
                    // All other types use a substring match: value v gives (name=*v*).
                    return "(" + critName + "=*" + critVal + "*)";

                case FilterOperations.Operations.NotContains:
                    if (field.DataType == FieldDataTypes.MEMBER_DIRECT)
                    {
                        // The negation of the direct membership test: neither the member attribute
                        // nor primaryGroupId may match, joined by AND.
                        return $"(&(!({critName}={critVal}))(!(primaryGroupId={compVal})))";
                    }
                    // группа безопасности дает срабатывание и в дистрибутив группе. чтобы пресечь это, используем более строгий фильтр
                    if (field.DataType == FieldDataTypes.MEMBER_DISTRIBUTION
                        || field.DataType == FieldDataTypes.MEMBER_SECURITY
                        || field.DataType == FieldDataTypes.MEMBER_DOMAIN_LOCAL
                        || field.DataType == FieldDataTypes.MEMBER_GLOBAL
                        || field.DataType == FieldDataTypes.MEMBER_UNIVERSAL)
                    {
                        return $"(!({critName}={critVal}))";
                    }
                    return "(!(" + critName + "=*" + critVal + "*))";

                // Prefix and suffix matches use the escaped value with one wildcard, for example
                // StartsWith v gives (name=v*) and EndsWith gives (name=*v).
                case FilterOperations.Operations.StartsWith:
                    return "(" + critName + "=" + critVal + "*)";
                case FilterOperations.Operations.NotStartsWith:
                    return "(!(" + critName + "=" + critVal + "*))";
                case FilterOperations.Operations.EndsWith:
                    return "(" + critName + "=*" + critVal + ")";
                case FilterOperations.Operations.NotEndsWith:
                    return "(!(" + critName + "=*" + critVal + "))";
                case FilterOperations.Operations.Today:
                case FilterOperations.Operations.Yesterday:
                case FilterOperations.Operations.Tomorrow:
                    // The criteria value is ignored: GetDate("") supplies the day for the chosen
                    // operation. The range runs from that midnight to one second before the next
                    // midnight, in the field's date form.
                    var today = criteria.FilterOperation.GetDate("", false, false, false);
                    var tomorrow = today.AddDays(1);
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        return $"(&({critName}>={today.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={tomorrow.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT)}))";
                    else
                        return $"(&({critName}>={today.ToUniversalTime().ToFileTimeUtc()})({critName}<={tomorrow.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc()}))";

                case FilterOperations.Operations.PriorYear:
                    // A single inclusive upper bound taken from GetDate(""), with no lower bound.
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        return $"({critName}<={criteria.FilterOperation.GetDate("", false, false, false).ToUniversalTime().ToString(DATE_FORMAT)})";
                    else
                        return $"({critName}<={criteria.FilterOperation.GetDate("", false, false, false).ToUniversalTime().ToFileTimeUtc()})";

                case FilterOperations.Operations.BeyondYear:
                    // A single inclusive lower bound taken from GetDate(""), with no upper bound.
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        return $"({critName}>={criteria.FilterOperation.GetDate("", false, false, false).ToUniversalTime().ToString(DATE_FORMAT)})";
                    else
                        return $"({critName}>={criteria.FilterOperation.GetDate("", false, false, false).ToUniversalTime().ToFileTimeUtc()})";

                case FilterOperations.Operations.InLast:
                    // The lower bound comes from GetDate(value, true); the upper bound is the end
                    // of today (local midnight plus one day minus one second) converted to UTC.
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        // от начала декады по конец текущего дня
                        return $"(&({critName}>={criteria.FilterOperation.GetDate(criteria.Value, true).ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={DateTime.Today.AddDays(1).ToUniversalTime().AddSeconds(-1).ToString(DATE_FORMAT)}))";
                    else
                        // от начала декады по конец текущего дня
                        return $"(&({critName}>={criteria.FilterOperation.GetDate(criteria.Value, true).ToUniversalTime().ToFileTimeUtc()})({critName}<={DateTime.Today.AddDays(1).ToUniversalTime().AddSeconds(-1).ToFileTimeUtc()}))";

                case FilterOperations.Operations.InNext:
                    // The range starts at today's local midnight, and its upper bound is
                    // GetDate(value, true) minus one second.
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        // от начала текущего до конца декады
                        return $"(&({critName}>={DateTime.Today.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={criteria.FilterOperation.GetDate(criteria.Value, true).ToUniversalTime().AddSeconds(-1).ToString(DATE_FORMAT)}))";
                    else
                        // от начала текущего до конца декады
                        return $"(&({critName}>={DateTime.Today.ToUniversalTime().ToFileTimeUtc()})({critName}<={criteria.FilterOperation.GetDate(criteria.Value, true).ToUniversalTime().AddSeconds(-1).ToFileTimeUtc()}))";

                case FilterOperations.Operations.IsBeforeToday:
                    // The bound is one second before today's local midnight, that is, the end of
                    // yesterday. The FILETIME form adds a lower bound of 1, which keeps out
                    // objects whose value is 0.
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        return $"({critName}<={DateTime.Today.AddSeconds(-1).ToUniversalTime().ToString(DATE_FORMAT)})";
                    else // нет эквивалента в Filetime, !(>= сегодня) | >=1
                        return $"(&({critName}>=1)({critName}<={DateTime.Today.AddSeconds(-1).ToUniversalTime().ToFileTimeUtc()}))";

                case FilterOperations.Operations.Greater:
                    // LDAP has no strict comparison, so Greater is inclusive (>=). Integer types
                    // use the raw criteria value, and any other type gives "".
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        var val = criteria.FilterOperation.GetDate(criteria.Value);
                        if (field.DataType == FieldDataTypes.DATE_TYPE)
                            return $"({critName}>={val.ToUniversalTime().ToString(DATE_FORMAT)})";
                        else
                            return $"({critName}>={val.ToUniversalTime().ToFileTimeUtc()})";
                    }
                    if (FieldUtils.IsInt(field.DataType))
                        return "(" + critName + ">=" + criteria.Value + ")";
                    return "";

                case FilterOperations.Operations.Less:
                    // Inclusive upper bound (<=), the mirror of Greater.
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        var val = criteria.FilterOperation.GetDate(criteria.Value);
                        if (field.DataType == FieldDataTypes.DATE_TYPE)
                            return $"({critName}<={val.ToUniversalTime().ToString(DATE_FORMAT)})";
                        else
                            return $"({critName}<={val.ToUniversalTime().ToFileTimeUtc()})";
                    }
                    if (FieldUtils.IsInt(field.DataType))
                        return "(" + critName + "<=" + criteria.Value + ")";
                    return "";
                case FilterOperations.Operations.Between:
                    // The value holds two dates as "from;to". Anything other than exactly two
                    // parts gives "". Both bounds are inclusive and used as GetDate returns them,
                    // with no end-of-day adjustment, and non-date types give "".
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        string[] values = criteria.Value.Split(';');
                        if (values.Length == 2)
                        {
                            var value1 = criteria.FilterOperation.GetDate(values[0]);
                            var value2 = criteria.FilterOperation.GetDate(values[1]);
                            if (field.DataType == FieldDataTypes.DATE_TYPE)
                                return $"(&({critName}>={value1.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={value2.ToUniversalTime().ToString(DATE_FORMAT)}))";
                            else
                                return $"(&({critName}>={value1.ToUniversalTime().ToFileTimeUtc()})({critName}<={value2.ToUniversalTime().ToFileTimeUtc()}))";
                        }
                        return "";
                    }
                    return "";
                case FilterOperations.Operations.NotBetween:
                    // Same split and bounds as Between, wrapped in (!...).
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        string[] values = criteria.Value.Split(';');
                        if (values.Length == 2)
                        {
                            var value1 = criteria.FilterOperation.GetDate(values[0]);
                            var value2 = criteria.FilterOperation.GetDate(values[1]);
                            if (field.DataType == FieldDataTypes.DATE_TYPE)
                                return $"(!(&({critName}>={value1.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={value2.ToUniversalTime().ToString(DATE_FORMAT)})))";
                            else
                                return $"(!(&({critName}>={value1.ToUniversalTime().ToFileTimeUtc()})({critName}<={value2.ToUniversalTime().ToFileTimeUtc()})))";
                        }
                        return "";
                    }
                    return "";

                case FilterOperations.Operations.GreaterRelative:
                    // The third GetDate argument set to true selects the relative reading of the
                    // value; the bound is inclusive.
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        var val = criteria.FilterOperation.GetDate(criteria.Value, false, true);
                        if (field.DataType == FieldDataTypes.DATE_TYPE)
                            return $"({critName}>={val.ToUniversalTime().ToString(DATE_FORMAT)})";
                        else
                            return $"({critName}>={val.ToUniversalTime().ToFileTimeUtc()})";
                    }
                    return "";

                case FilterOperations.Operations.LessRelative:
                    // Same relative bound as GreaterRelative, used as an inclusive upper limit.
                    if (FieldUtils.UseDateControls(field.DataType))
                    {
                        var val = criteria.FilterOperation.GetDate(criteria.Value, false, true);
                        if (field.DataType == FieldDataTypes.DATE_TYPE)
                            return $"({critName}<={val.ToUniversalTime().ToString(DATE_FORMAT)})";
                        else
                            return $"({critName}<={val.ToUniversalTime().ToFileTimeUtc().ToString()})";
                    }
                    return "";

                case FilterOperations.Operations.IsIncludedIn:
                case FilterOperations.Operations.IsNotIncludedIn:
                    // The criteria value is a file path with one value per line. A missing file
                    // raises ArgumentException, which ends the whole filter build.
                    if (File.Exists(criteria.Value))
                    {
                        bool bNot = (criteria.Operation == FilterOperations.Operations.IsNotIncludedIn);

                        string str = string.Empty;
                        string[] aStrings = File.ReadAllLines(criteria.Value);
                        foreach (string sCurLine in aStrings)
                        {
                            string sValue;

                            sValue = sCurLine;
                            if (!string.IsNullOrWhiteSpace(sValue))
                            {
                                // Leading spaces and quotes are trimmed, and then trailing quotes,
                                // so the line  "abc" yields abc. Lines blank before or after
                                // trimming are skipped.
                                sValue = sValue.TrimStart(' ', '\"');
                                sValue = sValue.TrimEnd('\"');

                                if (!string.IsNullOrWhiteSpace(sValue))
                                {
                                    if (bNot)
                                    {
                                        str += "(!(" + critName + "=" + sValue + "))";
                                    }
                                    else
                                    {
                                        str += "(" + critName + "=" + sValue + ")";
                                    }
                                }
                            }
                        }

                        //если набор фильтров не пустой
                        if (str.Length > 0)
                        {
                            // Values are ORed for inclusion and the negations ANDed for exclusion.
                            // With lines a and b: (|(name=a)(name=b)) or
                            // (&(!(name=a))(!(name=b))). A file with no usable lines returns "",
                            // so the criteria filters nothing.
                            if (bNot)
                            {
                                str = "(&" + str + ")";
                            }
                            else
                            {
                                str = "(|" + str + ")";
                            }
                        }

                        return str;
                    }
                    else
                    {
                        throw new ArgumentException("Cannot open file: " + criteria.Value + ". Check if files exists or edit filter!");
                    }

                case FilterOperations.Operations.ThisMonth:
                    // The two GetDate calls differ only in the last argument, which selects the
                    // lower or the upper bound; both bounds are inclusive.
                    var thisMonthFrom = criteria.FilterOperation.GetDate(null, false, false, false);
                    var thisMonthTo = criteria.FilterOperation.GetDate(null, false, false, true);
                    if (field.DataType == FieldDataTypes.DATE_TYPE)
                        return $"(&({critName}>={thisMonthFrom.ToUniversalTime().ToString(DATE_FORMAT)})({critName}<={thisMonthTo.ToUniversalTime().ToString(DATE_FORMAT)}))";
                    else
                        return $"(&({critName}>={thisMonthFrom.ToUniversalTime().ToFileTimeUtc()})({critName}<={thisMonthTo.ToUniversalTime().ToFileTimeUtc()}))";
            }
            // Operations not handled above, and types a case does not cover, give "" and add no
            // term.
            return "";
        }

        /// <summary>
        /// Builds the search of a report form: the LDAP filter (the form's base filter unless an
        /// object type criterion replaces it, ANDed with its saved filter tree) and what the
        /// search needs besides it for the fields shown. rootEntry is the domain the SID lookups of
        /// group criteria go to.
        /// </summary>
        public FilterParams GetFilterParams(ReportForm reportForm, List<BaseReportField> fields, DirectoryEntry rootEntry)
        {
            // Must come first: GetGroupFilter reaches GetLdapFilter, which uses this root for the
            // SID lookups.
            adEntry = rootEntry;
            var filterParams = new FilterParams();
            var groupFilter = new GroupFilter();
            // Without a filter group the default GroupFilter keeps the base filter, an empty
            // clause and no GC, and RootFilterGroup stays null.
            if (reportForm.FilterGroupId != null)
            {
                groupFilter = GetGroupFilter(reportForm.FilterGroupId.Value, reportForm.ReportType);
                filterParams.NeedLocalFiltering = groupFilter.NeedLocalFiltering;
                // A second, separate load of the tree, this time with SubFilterGroup links, which
                // GetCriterias, GetLocalCriterias and later DoLocalFilter need.
                filterParams.RootFilterGroup = GetFilterTree(reportForm.FilterGroupId.Value);
            }
            // Both lists are empty when RootFilterGroup is null, because the walkers treat a null
            // group as having no criteria.
            var filterFields = GetCriterias(filterParams.RootFilterGroup).Select(crit => crit.Field).ToList();
            var localFields = GetLocalCriterias(filterParams.RootFilterGroup).Select(crit => crit.Field).ToList();

            // Each local field contributes its name plus any ExtraNames. Null or empty names are
            // dropped, and Distinct uses exact, case-sensitive string comparison.
            filterParams.FieldsForLocalFiltering = localFields.SelectMany(field => (field.ExtraNames ?? []).Prepend(field.Name))
                .Where(name => !string.IsNullOrEmpty(name)).Distinct().ToArray();
            // Fields whose values differ per DC (not OneDC) and do not come from the GC are read
            // again from the other DCs.
            filterParams.NonReplicatedFieldList = fields.Concat(localFields).Where(field => !field.OneDC && !field.UseGC)
                .DistinctBy(field => field.Id).ToList();
            // GC is needed if any criteria at any depth or any shown field has UseGC.
            filterParams.RequiresGC = groupFilter.RequiresGC || fields.Any(field => field.UseGC);
            // Deleted objects are searched only when isDeleted is a field or a filter.
            filterParams.IncludeDeletedObjects = fields.Concat(filterFields).Any(field => "isDeleted".Equals(field.Name, StringComparison.OrdinalIgnoreCase));
            // Example: a users report with no filter group and no isDeleted field gives
            // (&(sAMAccountType=805306368)). Adding a group clause (&(a=1)) gives
            // (&(sAMAccountType=805306368)(&(a=1))), and an object type criteria drops the base
            // term.
            filterParams.LdapFilter = "(&" + (groupFilter.UseBaseFilter ? GetBaseFilter(reportForm.ReportType, filterParams.IncludeDeletedObjects) : "")
                + groupFilter.LdapString + ")";
            _log.LogDebug("GetFilterParams = " + filterParams.LdapFilter + "; NeedLocalFiltering = " + filterParams.NeedLocalFiltering);
            return filterParams;
        }

        /// <summary>
        /// A saved filter group with its criteria, their fields and the nested groups below them.
        /// </summary>
        public FilterGroup GetFilterTree(int filterGroupId)
        {
            // Fills SubFilterGroup on the detached snapshots depth-first. Each level is its own
            // LoadGroup query, and an unknown id gives null.
            var filterGroup = LoadGroup(filterGroupId);
            // A null group yields no criteria, so the method returns null without looping.
            foreach (FilterCriteria crit in filterGroup?.Criterias ?? [])
            {
                if (crit.SubFilterGroupId != null)
                    crit.SubFilterGroup = GetFilterTree(crit.SubFilterGroupId.Value);
            }
            return filterGroup;
        }

        /// <summary>
        /// Every field criteria of a filter tree, nested groups included; none for no tree.
        /// </summary>
        public static IEnumerable<FilterCriteria> GetCriterias(FilterGroup filterGroup)
        {
            foreach (FilterCriteria crit in filterGroup?.Criterias ?? [])
            {
                // Follows only SubFilterGroup, so on a group from LoadGroup alone the nested
                // criteria are not reached. Criteria without a field are skipped. The iterator is
                // lazy, and each enumeration walks the tree again.
                if (crit.SubFilterGroup != null)
                    foreach (FilterCriteria subCrit in GetCriterias(crit.SubFilterGroup))
                        yield return subCrit;
                else if (crit.Field != null)
                    yield return crit;
            }
        }

        /// <summary>
        /// The criteria checked after the search: those with LocalFilter, and every criteria below
        /// an OR group that holds one, whose LDAP clause GetGroupFilter leaves out (all).
        /// </summary>
        public static IEnumerable<FilterCriteria> GetLocalCriterias(FilterGroup filterGroup, bool all = false)
        {
            // Once an OR group with a local criteria is met, all is passed down, and every field
            // criteria below it is returned whether marked or not.
            all = all || IsLocalGroup(filterGroup);
            foreach (FilterCriteria crit in filterGroup?.Criterias ?? [])
            {
                if (crit.SubFilterGroup != null)
                    foreach (FilterCriteria subCrit in GetLocalCriterias(crit.SubFilterGroup, all))
                        yield return subCrit;
                else if (crit.Field != null && (all || crit.LocalFilter))
                    yield return crit;
            }
        }

        /// <summary>
        /// Mirrors the clearing rule in GetGroupFilter: a non-AND group with a LocalFilter criteria
        /// at any depth. It needs the SubFilterGroup links to see nested criteria.
        /// </summary>
        private static bool IsLocalGroup(FilterGroup filterGroup) =>
            filterGroup != null && filterGroup.Condition != FilterGroupCondition.AND && GetCriterias(filterGroup).Any(crit => crit.LocalFilter);

        /// <summary>
        /// Checks a record against the criteria the LDAP filter could not answer (GetLocalCriterias).
        /// The other criteria were applied by the search, so they count as met here.
        /// </summary>
        public bool DoLocalFilter(ReportRecord record, FilterGroup filterGroup, bool all = false)
        {
            // A missing or empty group passes the record.
            if (filterGroup == null || filterGroup.Criterias.Count == 0)
                return true;

            // Within a local OR group every criteria must be checked here, since the search
            // applied none of them.
            all = all || IsLocalGroup(filterGroup);
            // Criteria the search already applied count as met, as do criteria with no field.
            // Example: an AND group of an LDAP criteria A and a local criteria B reduces to the
            // result of B; an OR group of A and B checks both.
            var results = filterGroup.Criterias.Select(crit => crit.SubFilterGroup != null ? DoLocalFilter(record, crit.SubFilterGroup, all)
                : crit.Field == null || !(all || crit.LocalFilter) || DoLocalCriteria(record, crit));
            // All and Any stop at the first deciding result, so later criteria, including list
            // file reads, are not evaluated then.
            return filterGroup.Condition == FilterGroupCondition.AND ? results.All(x => x) : results.Any(x => x);
        }

        /// <summary>
        /// One criteria against the value the field processor gave the record; memberships are
        /// compared by DN with the lists the processors collected. Operations that do not apply to
        /// the value leave the record in.
        /// </summary>
        private static bool DoLocalCriteria(ReportRecord record, FilterCriteria crit)
        {
            // A missing entry leaves value null, and Convert.ToString turns it into "" for the
            // text checks.
            record.FieldItems.TryGetValue(crit.Field.Id, out object value);
            string text = Convert.ToString(value) ?? "";
            string critValue = crit.Value ?? "";
            var op = crit.Operation;

            // Membership types compare against the DN lists the record carries. A null list leaves
            // dnList null, and the criteria then falls through to the text checks below.
            IEnumerable<string> dnList = crit.Field.DataType switch
            {
                FieldDataTypes.MEMBER_INHERITED => record.InheritedMemberOf,
                FieldDataTypes.MEMBER_ALL => (record.MemberOf ?? []).Concat(record.InheritedMemberOf ?? []),
                FieldDataTypes.MEMBER_SECURITY => record.MemberOfSecurity,
                FieldDataTypes.MEMBER_DISTRIBUTION => record.MemberOfDistribution,
                FieldDataTypes.MEMBER_DOMAIN_LOCAL => record.MemberOfLocal,
                FieldDataTypes.MEMBER_GLOBAL => record.MemberOfGlobal,
                FieldDataTypes.MEMBER_UNIVERSAL => record.MemberOfUniversal,
                FieldDataTypes.GROUP_MEMBERS => record.Members?.Keys,
                FieldDataTypes.GROUP_MEMBERS_INHERITED => record.InheritedMembers?.Keys,
                FieldDataTypes.GROUP_MEMBERS_ALL => (record.Members?.Keys ?? Enumerable.Empty<string>()).Concat(record.InheritedMembers?.Keys ?? Enumerable.Empty<string>()),
                _ => null
            };
            // Contains means the whole DN is in the list, compared ignoring case, and NotContains
            // means it is not. Other operations on these types continue below.
            if (dnList != null && (op == FilterOperations.Operations.Contains || op == FilterOperations.Operations.NotContains))
                return dnList.Contains(critValue, StringComparer.OrdinalIgnoreCase) == (op == FilterOperations.Operations.Contains);

            switch (op)
            {
                case FilterOperations.Operations.IsEmpty: return text.Length == 0;
                case FilterOperations.Operations.NotEmpty: return text.Length > 0;
                case FilterOperations.Operations.IsIncludedIn:
                case FilterOperations.Operations.IsNotIncludedIn:
                    // The file is read on every call, one read per record. Each line is trimmed of
                    // spaces and quotes at both ends and compared with the text, ignoring case. A
                    // missing file makes File.ReadAllLines throw.
                    bool included = File.ReadAllLines(critValue).Any(line => line.Trim(' ', '"').Equals(text, StringComparison.OrdinalIgnoreCase));
                    return included == (op == FilterOperations.Operations.IsIncludedIn);
                // Length checks on the text; a value that is not an integer makes Convert.ToInt32
                // throw.
                case FilterOperations.Operations.IsShorterThan: return text.Length < Convert.ToInt32(critValue);
                case FilterOperations.Operations.IsLongerThan: return text.Length > Convert.ToInt32(critValue);
            }

            // A date field without a date falls in no range, as in the LDAP filter.
            if (value is not DateTime && FieldUtils.UseDateControls(crit.Field.DataType))
                return op == FilterOperations.Operations.NotEquals || op == FilterOperations.Operations.IsNot || op == FilterOperations.Operations.NotBetween;

            if (value is DateTime dateValue)
            {
                // The same bounds as the LDAP filter of the operation, in UTC.
                DateTime date = dateValue.ToUniversalTime();
                // Record dates are moved to UTC before comparing. Today is local midnight
                // expressed in UTC, as in the LDAP bounds.
                DateTime today = DateTime.Today.ToUniversalTime();
                FilterOperations filterOperation = crit.FilterOperation;
                switch (op)
                {
                    case FilterOperations.Operations.Equals:
                    case FilterOperations.Operations.Is:
                    case FilterOperations.Operations.NotEquals:
                    case FilterOperations.Operations.IsNot:
                        DateTime day = filterOperation.GetDate(critValue);
                        // One-day window from the day's start to the next midnight, exclusive.
                        // This matches the LDAP range that ends one second earlier, and the
                        // operation decides whether inside or outside passes.
                        return (date >= day && date < day.AddDays(1)) == (op == FilterOperations.Operations.Equals || op == FilterOperations.Operations.Is);
                    case FilterOperations.Operations.Today:
                    case FilterOperations.Operations.Yesterday:
                    case FilterOperations.Operations.Tomorrow:
                        // The criteria value is ignored, as in the LDAP term; GetDate("") supplies
                        // the day.
                        return date >= filterOperation.GetDate("") && date < filterOperation.GetDate("").AddDays(1);
                    case FilterOperations.Operations.PriorYear: return date <= filterOperation.GetDate("");
                    case FilterOperations.Operations.BeyondYear: return date >= filterOperation.GetDate("");
                    // Up to the end of today: the next local midnight, exclusive.
                    case FilterOperations.Operations.InLast: return date >= filterOperation.GetDate(critValue, true) && date < today.AddDays(1);
                    // From today's midnight up to the GetDate(value, true) bound, exclusive.
                    case FilterOperations.Operations.InNext: return date >= today && date < filterOperation.GetDate(critValue, true);
                    case FilterOperations.Operations.IsBeforeToday: return date < today;
                    case FilterOperations.Operations.Greater: return date >= filterOperation.GetDate(critValue);
                    case FilterOperations.Operations.Less: return date <= filterOperation.GetDate(critValue);
                    case FilterOperations.Operations.GreaterRelative: return date >= filterOperation.GetDate(critValue, false, true);
                    case FilterOperations.Operations.LessRelative: return date <= filterOperation.GetDate(critValue, false, true);
                    case FilterOperations.Operations.ThisMonth: return date >= filterOperation.GetDate(null) && date <= filterOperation.GetDate(null, false, false, true);
                    case FilterOperations.Operations.Between:
                    case FilterOperations.Operations.NotBetween:
                        string[] values = critValue.Split(';');
                        // Both bounds inclusive, as in the LDAP term; Between wants inside the
                        // range and NotBetween wants outside.
                        return (date >= filterOperation.GetDate(values[0]) && date <= filterOperation.GetDate(values[1])) == (op == FilterOperations.Operations.Between);
                }
            }

            // Text comparisons ignore case. Date operations that did not return above also end
            // here for DateTime values.
            switch (op)
            {
                case FilterOperations.Operations.Equals:
                case FilterOperations.Operations.Is: return text.Equals(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.NotEquals:
                case FilterOperations.Operations.IsNot: return !text.Equals(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.Contains: return text.Contains(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.NotContains: return !text.Contains(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.StartsWith: return text.StartsWith(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.NotStartsWith: return !text.StartsWith(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.EndsWith: return text.EndsWith(critValue, StringComparison.OrdinalIgnoreCase);
                case FilterOperations.Operations.NotEndsWith: return !text.EndsWith(critValue, StringComparison.OrdinalIgnoreCase);
                // Numbers are compared only when the text parses as a double; otherwise the record
                // fails, and the criteria value is parsed only after that succeeds.
                case FilterOperations.Operations.Greater: return double.TryParse(text, out double greater) && greater >= Convert.ToDouble(critValue);
                case FilterOperations.Operations.Less: return double.TryParse(text, out double less) && less <= Convert.ToDouble(critValue);
            }
            // Operations that do not apply to the value leave the record in.
            return true;
        }

        /// <summary>
        /// получение текста описания фильтрации из фильтра сохраненного в БД по его ID
        /// </summary>
        /// <param name="reportForm">форма отчета</param>
        /// <returns></returns>
        public string GetTextFilter(ReportForm reportForm)
        {
            string filter = string.Empty;

            // Saved filters render as nested text such as (A and (B or C)); a form without a
            // filter renders as <empty>.
            if (reportForm.FilterGroupId != null)
            {
                filter = GetTextGroupFilter(reportForm.FilterGroupId.Value);
            }
            else
            {
                filter = "<empty>";
            }
            return filter;
        }

        /// <summary>
        ///  получение текста описания фильтрации из несохраненного в БД фильтра
        /// </summary>
        /// <param name="rootFilterGroup"></param>
        /// <returns></returns>
        public string GetTextFilterForNotSaved(FilterGroup rootFilterGroup)
        {
            string filter = string.Empty;

            // Only the top group is taken from memory; nested groups are read from the database.
            if (rootFilterGroup != null)
            {
                filter = GetTextGroupFilterForNotSaved(rootFilterGroup);
            }
            else
            {
                filter = "<empty>";
            }
            return filter;
        }

        /// <summary>
        /// Получение текста описания фильтрации из несохраненной в БД группы
        /// </summary>
        /// <param name="filterGroup"></param>
        /// <returns></returns>
        private string GetTextGroupFilterForNotSaved(FilterGroup filterGroup)
        {
            FilterGroup group = filterGroup;
            StringBuilder filterString = new StringBuilder();

            filterString.Append("(");
            // The separator goes before every criteria except the first and uses the lowercased
            // condition name, such as and; an empty group renders as ().
            bool isFirst = true;
            foreach (FilterCriteria criteria in group.Criterias)
            {
                if (isFirst == false)
                {
                    filterString.Append(" " + group.Condition.ToString().ToLower() + " ");
                }
                if (criteria.SubFilterGroupId != null)
                {
                    // Nested groups are looked up by SubFilterGroupId, not through SubFilterGroup,
                    // so a nested group is only shown after it is saved.
                    filterString.Append(GetTextGroupFilter(criteria.SubFilterGroupId.Value));
                }
                else
                {
                    filterString.Append(GetTextCriteriaFilter(criteria));
                }
                if (isFirst) { isFirst = false; };
            }
            filterString.Append(")");
            return filterString.ToString();
        }

        /// <summary>
        /// Получение текста описания фильтрации из сохраненной в БД группы по ID группы
        /// Рекурсивный метод
        /// </summary>
        /// <param name="filterGroupId"></param>
        /// <returns></returns>
        private string GetTextGroupFilter(int filterGroupId)
        {
            // Each nested level is a fresh LoadGroup query; the text is built in stored criteria
            // order with the same separator rule.
            var group = LoadGroup(filterGroupId);

            StringBuilder filterString = new StringBuilder();
            filterString.Append("(");
            bool isFirst = true;
            foreach (FilterCriteria criteria in group.Criterias)
            {
                if (isFirst == false)
                {
                    filterString.Append(" " + group.Condition.ToString().ToLower() + " ");
                }
                if (criteria.SubFilterGroupId != null)
                {
                    filterString.Append(GetTextGroupFilter(criteria.SubFilterGroupId.Value));
                }
                else
                {
                    filterString.Append(GetTextCriteriaFilter(criteria));
                }
                if (isFirst) { isFirst = false; };
            }
            filterString.Append(")");
            return filterString.ToString();
        }

        /// <summary>
        /// Получение текста описания фильтрации из сохраненной в БД критерии фильтрации
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        private string GetTextCriteriaFilter(FilterCriteria criteria)
        {
            // The value part is added only when Value has text; a criteria with no field shows an
            // empty name.
            if (!string.IsNullOrEmpty(criteria.Value))
            {
                return $"({criteria.Field?.DisplayName} {FilterOperations.GetDisplayName(criteria.Operation, false)} {criteria.DisplayValue})";
            }
            else { return $"({criteria.Field?.DisplayName} {FilterOperations.GetDisplayName(criteria.Operation, false)})"; }
        }

        /// <summary>
        /// Результирующий объект с описанием фильтрации
        /// </summary>
        public class FilterParams
        {
            /// <summary>
            /// The full LDAP filter, built as "(&amp;" + base filter + group clause + ")".
            /// </summary>
            public string LdapFilter { get; set; } = string.Empty; // LDAP фильтрация
            public List<BaseReportField> NonReplicatedFieldList { get; set; } = new List<BaseReportField>(); // список полей не реплицируемых в GC, вычисляется для использовании при экспорте GC / не GC
            public bool NeedLocalFiltering { get; set; } = false; // требуется ли локальная фильтрация
            public string[] FieldsForLocalFiltering { get; set; } = Array.Empty<string>(); // список полей для локальной фильтрации
            public bool RequiresGC { get; set; } = false; // требуется ли обращение в GC для получения данных для фильтра 
            public bool IncludeDeletedObjects { get; set; } = false; // включает в выборку удаленные объекты
            /// <summary>
            /// Tree with SubFilterGroup links, passed to DoLocalFilter for each record.
            /// </summary>
            public FilterGroup RootFilterGroup { get; set; } // дерево фильтра формы (для локальной фильтрации)
        }
        /// <summary>
        /// Carries one group's clause and flags up through the recursion in GetGroupFilter, which
        /// sets its first four properties.
        /// </summary>
        private class GroupFilter
        {
            public string LdapString { get; set; } = string.Empty;
            public bool UseBaseFilter { get; set; } = true;
            public bool RequiresGC { get; set; } = false;
            public bool NeedLocalFiltering { get; set; } = false;
            public bool IncludeDeletedObjects { get; set; } = false;
            public List<BaseReportField> NonReplicatedFieldList { get; set; } = new List<BaseReportField>();
            public List<string> FieldsForLocalFilterings { get; set; } = new List<string>();
        }
    }
}
