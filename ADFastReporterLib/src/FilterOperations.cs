/*
 * Defines the filter operators a user can pick for an attribute, and turns a chosen operator plus
 * the user's text into a concrete comparison date. GetOperations maps a numeric data type ID to a
 * fresh list of FilterOperations, whose order is the order the operators are added. Each instance
 * wraps one Operations value, and ToString shows its GetDisplayName text in the combobox. GetDate
 * reads the instance's OperatorType and its optional filter text to build a date, always returned
 * after ToUniversalTime. Equality and hashing depend only on the wrapped enum value, so two
 * separately built instances for the same operator compare equal.
 */
using System;
using System.Collections.Generic;

namespace ADFastReporterLib
{
    /// <summary>
    /// This object is used as the combobox item for getting/setting operators
    /// </summary>
    public class FilterOperations : IEquatable<FilterOperations>
    {
        /// <summary>
        /// The operator type
        /// </summary>
        public Operations OperatorType { get; private set; }

        /// <summary>
        /// OperatorType is assigned only here, because its setter is private, so an instance keeps
        /// one operator for its whole life.
        /// </summary>
        public FilterOperations(Operations op)
        {
            OperatorType = op;
        }

        /// <summary>
        /// Gets the list of operations for the selected data type.
        /// </summary>
        /// <param name="dataType">The data type ID for the attribute.</param>
        /// <returns>A list of FilterOperations representing the valid operations.</returns>
        public static List<FilterOperations> GetOperations(int dataType)
        {
            // A new list is built on every call, so a caller may add to or remove from it without
            // changing what later calls return.
            List<FilterOperations> operations = new List<FilterOperations>();
            // The switch maps each data type ID to a fixed operator set; several IDs share a set
            // by falling through stacked case labels, and the Add order below is the order the
            // items appear.
            switch (dataType)
            {
                case 1:
                case 50:
                case 59:
                case 60:
                case 93:
                case 94:
                case 95:
                case 96:
                case 97:
                case 98:
                case 105:
                case 106:
                    // This set holds twelve IDs and gives the fourteen text-style operators,
                    // including the length comparisons and the included-in pair.
                    operations.Add(new FilterOperations(Operations.Equals));
                    operations.Add(new FilterOperations(Operations.NotEquals));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    operations.Add(new FilterOperations(Operations.Contains));
                    operations.Add(new FilterOperations(Operations.NotContains));
                    operations.Add(new FilterOperations(Operations.StartsWith));
                    operations.Add(new FilterOperations(Operations.NotStartsWith));
                    operations.Add(new FilterOperations(Operations.EndsWith));
                    operations.Add(new FilterOperations(Operations.NotEndsWith));
                    operations.Add(new FilterOperations(Operations.IsIncludedIn));
                    operations.Add(new FilterOperations(Operations.IsNotIncludedIn));
                    operations.Add(new FilterOperations(Operations.IsShorterThan));
                    operations.Add(new FilterOperations(Operations.IsLongerThan));
                    break;
                // Cases 2 and 3 build identical four-item lists; they are kept as separate labels,
                // so changing one leaves the other alone.
                case 2:
                    operations.Add(new FilterOperations(Operations.Equals));
                    operations.Add(new FilterOperations(Operations.NotEquals));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    break;
                case 3:
                    operations.Add(new FilterOperations(Operations.Equals));
                    operations.Add(new FilterOperations(Operations.NotEquals));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    break;
                case 4:
                case 5:
                case 51:
                case 53:
                case 73:
                case 75:
                    // Only this set offers GreaterRelative, LessRelative, Between, NotBetween and
                    // the calendar operators, which GetDate resolves against DateTime.Today.
                    operations.Add(new FilterOperations(Operations.Equals));
                    operations.Add(new FilterOperations(Operations.NotEquals));
                    operations.Add(new FilterOperations(Operations.Greater));
                    operations.Add(new FilterOperations(Operations.GreaterRelative));
                    operations.Add(new FilterOperations(Operations.Less));
                    operations.Add(new FilterOperations(Operations.LessRelative));
                    operations.Add(new FilterOperations(Operations.Between));
                    operations.Add(new FilterOperations(Operations.NotBetween));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    operations.Add(new FilterOperations(Operations.Today));
                    operations.Add(new FilterOperations(Operations.IsBeforeToday));
                    operations.Add(new FilterOperations(Operations.Yesterday));
                    operations.Add(new FilterOperations(Operations.Tomorrow));
                    operations.Add(new FilterOperations(Operations.PriorYear));
                    operations.Add(new FilterOperations(Operations.BeyondYear));
                    operations.Add(new FilterOperations(Operations.InLast));
                    operations.Add(new FilterOperations(Operations.InNext));
                    operations.Add(new FilterOperations(Operations.ThisMonth));
                    break;
                case 6:
                case 8:
                case 16:
                case 18:
                case 20:
                case 42:
                case 99:
                case 100:
                case 101:
                    // Cases 13, 19 and 29 below build the same two-item Is/IsNot list as this
                    // group.
                    operations.Add(new FilterOperations(Operations.Is));
                    operations.Add(new FilterOperations(Operations.IsNot));
                    break;
                case 9:
                case 10:
                case 63:
                case 71:
                case 72:
                    operations.Add(new FilterOperations(Operations.Is));
                    operations.Add(new FilterOperations(Operations.IsNot));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    break;
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 30:
                case 31:
                case 32:
                case 33:
                case 35:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 85:
                case 86:
                case 88:
                case 89:
                case 90:
                case 91:
                case 92:
                case 102:
                    // Each of these IDs gets a single-item list, so the combobox has only "is" to
                    // choose from.
                    operations.Add(new FilterOperations(Operations.Is));
                    break;
                case 12:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                    operations.Add(new FilterOperations(Operations.Contains));
                    operations.Add(new FilterOperations(Operations.NotContains));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    break;
                case 7:
                    operations.Add(new FilterOperations(Operations.Is));
                    operations.Add(new FilterOperations(Operations.IsNot));
                    operations.Add(new FilterOperations(Operations.IsEmpty));
                    operations.Add(new FilterOperations(Operations.NotEmpty));
                    break;
                case 19:
                case 29:
                    operations.Add(new FilterOperations(Operations.Is));
                    operations.Add(new FilterOperations(Operations.IsNot));
                    break;
                case 13:
                    operations.Add(new FilterOperations(Operations.Is));
                    operations.Add(new FilterOperations(Operations.IsNot));
                    break;
                case 55:
                case 56:
                case 57:
                case 62:
                    operations.Add(new FilterOperations(Operations.Contains));
                    operations.Add(new FilterOperations(Operations.NotContains));
                    break;
                case 54:
                case 58:
                case 61:
                case 79:
                case 80:
                case 81:
                case 82:
                case 83:
                case 87:
                    // This set offers plain Greater and Less but none of the relative or calendar
                    // operators.
                    operations.Add(new FilterOperations(Operations.Equals));
                    operations.Add(new FilterOperations(Operations.NotEquals));
                    operations.Add(new FilterOperations(Operations.Greater));
                    operations.Add(new FilterOperations(Operations.Less));
                    break;
                case 64:
                    operations.Add(new FilterOperations(Operations.Is));
                    break;
                case 67:
                case 68:
                case 69:
                case 70:
                case 76:
                case 77:
                case 84:
                case 103:
                case 104:
                    operations.Add(new FilterOperations(Operations.Equals));
                    operations.Add(new FilterOperations(Operations.NotEquals));
                    break;
                case 78:
                    operations.Add(new FilterOperations(Operations.Contains));
                    operations.Add(new FilterOperations(Operations.NotContains));
                    break;
                // An ID with no case label returns an empty list rather than null, so callers can
                // iterate the result without a null check.
                default:
                    break;
            }
            return operations;
        }

        /// <summary>
        /// Gets the string friendly name for the combobox
        /// </summary>
        /// <param name="op">The Operations enum value</param>
        /// <param name="forReportFilter">To determine whethr to return the text for the filter in ReportFilterDialog output</param>
        /// <returns>A text representation of the operation.</returns>
        public static string GetDisplayName(Operations op, bool forReportFilter = false)
        {
            // Any enum value without a case here, such as Last7 or Next90, falls to the default
            // and gets the empty string.
            switch (op)
            {
                case Operations.Equals:
                    return "equals";
                case Operations.NotEquals:
                    return "does not equal";
                case Operations.IsEmpty:
                    return "is empty";
                case Operations.NotEmpty:
                    return "is not empty";
                case Operations.Contains:
                    return "contains";
                case Operations.NotContains:
                    return "does not contains";
                case Operations.StartsWith:
                    return "starts with";
                case Operations.NotStartsWith:
                    return "does not start with";
                case Operations.EndsWith:
                    return "ends with";
                case Operations.NotEndsWith:
                    return "does not end with";
                case Operations.Today:
                    return "is today";
                case Operations.IsBeforeToday:
                    return "is before today";
                case Operations.Yesterday:
                    return "is yesterday";
                case Operations.Tomorrow:
                    return "is tomorrow";
                case Operations.PriorYear:
                    return "is prior to this year";
                case Operations.BeyondYear:
                    return "is beyond this year";
                case Operations.InLast:
                    return "in the last";
                case Operations.InNext:
                    return "in the next";
                case Operations.Is:
                    return "is";
                case Operations.IsNot:
                    return "is not";
                case Operations.Greater:
                    return "greater than";
                case Operations.Less:
                    return "less than";
                case Operations.Between:
                    return "between";
                case Operations.NotBetween:
                    return "not between";
                case Operations.GreaterRelative:
                    // With forReportFilter true, the "(relative date)" suffix is dropped, so
                    // GreaterRelative and LessRelative read the same as Greater and Less in report
                    // filter output.
                    if (forReportFilter)
                    {
                        return "greater than";
                    }
                    return "greater than (relative date)";
                case Operations.LessRelative:
                    if (forReportFilter)
                    {
                        return "less than";
                    }
                    return "less than (relative date)";
                case Operations.IsIncludedIn:
                    return "is included in";
                case Operations.IsNotIncludedIn:
                    return "is not included in";
                case Operations.IsShorterThan:
                    return "is shorter than";
                case Operations.IsLongerThan:
                    return "is longer than";
                case Operations.ThisMonth:
                    return "this month";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Gets the specified filter date.
        /// </summary>
        /// <param name="filterValue">The datetime representing the searchable date.</param>
        /// <param name="days">Indicates whether the filterValue represents a past date duration</param>
        /// <param name="relativeDays">Indicates whether the filter date is relative</param>
        /// <param name="lastDay">Indicates whether to return the last day of the month or first</param>
        /// <returns>The filter date as a UTC date.</returns>
        public DateTime GetDate(string filterValue = "", bool days = false, bool relativeDays = false, bool lastDay = false)
        {
            // MinValue marks "no date parsed"; the fallback at the end tests for it and uses today
            // instead.
            DateTime val = DateTime.MinValue;
            int value = 0;
            bool after = false;

            // An empty or null filterValue skips all parsing, leaving val at MinValue and value at
            // 0, so the switch below works from those defaults.
            if (!String.IsNullOrEmpty(filterValue))
            {
                // The days flag is checked first, so when both days and relativeDays are true, the
                // text is read as a plain integer and the ";" form is never parsed.
                if (days)
                {
                    // Convert.ToInt32 throws a FormatException on non-numeric text, and nothing
                    // here catches it.
                    value = Convert.ToInt32(filterValue);
                }
                else if (relativeDays)
                {
                    // The relative form is "count;direction", e.g. "5;AFTER" gives value 5 and
                    // after true; any second part other than exactly "AFTER", such as "5;after",
                    // leaves after false and counts backwards.
                    string[] relDays = filterValue.Split(';');
                    if (relDays.Length == 2)
                    {
                        value = Convert.ToInt32(relDays[0]);
                        after = relDays[1] == "AFTER";
                    }
                    else
                    {
                        // A malformed relative value is only logged, so value stays 0 and the
                        // relative cases below resolve to today.
                        Logger.WriteLog("Error getting relative date value from " + filterValue);
                    }
                }
                else
                {
                    // DateTime.Parse throws on text it cannot read as a date; a string without a
                    // time part parses to midnight of that day.
                    val = DateTime.Parse(filterValue);
                }
            }

            // Only the operators listed here get special handling; any other operator, including
            // Between and NotBetween, skips the switch and uses the fallback after it.
            switch (OperatorType)
            {
                case Operations.Equals:
                case Operations.NotEquals:
                    // With no filter text, val is still MinValue, so these operators return
                    // MinValue converted rather than today.
                    return val.ToUniversalTime();
                case Operations.Greater:
                    // Adding one day moves a midnight value to midnight of the next day, so
                    // "greater than" a date starts after that whole day has passed.
                    return val.AddDays(1).ToUniversalTime();
                case Operations.Less:
                    // Subtracting one second turns midnight of day D into 23:59:59 of the day
                    // before, so "less than" stops before day D begins.
                    return val.AddSeconds(-1).ToUniversalTime();
                case Operations.GreaterRelative:
                case Operations.LessRelative:
                    // GreaterRelative and LessRelative resolve the same way; for "7;BEFORE" the
                    // result is midnight seven days before today, and for "7;AFTER" it is seven
                    // days after.
                    if (after)
                    {
                        return DateTime.Today.AddDays(value).ToUniversalTime();
                    }
                    return DateTime.Today.AddDays(-value).ToUniversalTime();
                case Operations.Today:
                    // Today and IsBeforeToday both return midnight of the current local day; any
                    // difference between them must come from how the caller compares against this
                    // date.
                    return DateTime.Today.ToUniversalTime();
                case Operations.IsBeforeToday:
                    return DateTime.Today.ToUniversalTime();
                case Operations.Yesterday:
                    return DateTime.Today.AddDays(-1).ToUniversalTime();
                case Operations.Tomorrow:
                    return DateTime.Today.AddDays(1).ToUniversalTime();
                case Operations.PriorYear:
                    // The boundary is midnight on 31 December of the previous year, taken from
                    // today's year minus one.
                    return new DateTime(DateTime.Today.AddYears(-1).Year, 12, 31).ToUniversalTime();
                case Operations.BeyondYear:
                    // The boundary is midnight on 1 January of the following year.
                    return new DateTime(DateTime.Today.AddYears(1).Year, 1, 1).ToUniversalTime();
                case Operations.InLast:
                    // InLast and InNext use value directly and ignore the AFTER direction; value
                    // is set only when days or relativeDays is true, so otherwise both return
                    // today.
                    return DateTime.Today.AddDays(-value).ToUniversalTime();
                case Operations.InNext:
                    return DateTime.Today.AddDays(value).ToUniversalTime();
                case Operations.ThisMonth:
                    DateTime today = DateTime.Today;
                    DateTime firstDay = new DateTime(today.Year, today.Month, 1);
                    // lastDay selects the month's final day: the first of next month minus one day
                    // gives 30 for a 30-day month, and 28 or 29 for February.
                    if (lastDay)
                    {
                        return firstDay.AddMonths(1).AddDays(-1).ToUniversalTime();
                    }
                    return firstDay.ToUniversalTime();
            }
            // For the operators with no case, a date that was actually parsed is returned as is;
            // otherwise today is used.
            if (val > DateTime.MinValue)
            {
                return val.ToUniversalTime();
            }
            // Every path converts with ToUniversalTime, which treats DateTime.Today and parsed
            // values of kind Local or Unspecified as local time and shifts them by the local
            // offset.
            return DateTime.Today.ToUniversalTime();
        }

        /// <summary>
        /// Overrides the ToString to return the display name
        /// </summary>
        /// <returns>A text representation of the operation.</returns>
        public override string ToString()
        {
            // The default forReportFilter value is used, so the combobox shows the "(relative
            // date)" suffix for the relative operators.
            return GetDisplayName(OperatorType);
        }

        public override bool Equals(object obj)
        {
            // The "as" cast turns any object that is not a FilterOperations into null, so
            // comparing with a string or an enum value returns false.
            var op = obj as FilterOperations;
            if (op == null)
            {
                return false;
            }

            // The exact runtime type must match, so an instance of a derived class never equals a
            // base instance even when both wrap the same operator.
            if(op.GetType() != GetType())
            {
                return false;
            }

            return op.OperatorType == OperatorType;
        }

        public override int GetHashCode()
        {
            // The hash comes only from OperatorType, matching both Equals overloads, so equal
            // instances hash alike in dictionaries and sets.
            return OperatorType.GetHashCode();
        }

        /// <summary>
        /// This typed overload runs the same checks as Equals(object), and List lookups such as
        /// Contains and IndexOf use it when the item type is FilterOperations.
        /// </summary>
        public bool Equals(FilterOperations obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return obj.OperatorType == OperatorType;
        }

        /// <summary>
        /// The Operations available when creating a filter.
        /// </summary>
        public enum Operations
        {
            /// <summary>
            /// Members have no explicit values, so they number from 0 in declaration order;
            /// inserting a member above the aliases would renumber every member after it.
            /// </summary>
            Equals,
            NotEquals,
            IsEmpty,
            NotEmpty,
            Contains,
            NotContains,
            StartsWith,
            NotStartsWith,
            EndsWith,
            NotEndsWith,
            Today,
            Yesterday,
            Tomorrow,
            PriorYear,
            BeyondYear,
            Last7,
            Last30,
            Last60,
            Last90,
            Is,
            IsNot,
            Greater,
            Less,
            Next7,
            Next30,
            Next60,
            Next90,
            IsBeforeToday,
            Between,
            NotBetween,
            InLast,
            InNext,
            GreaterRelative,
            LessRelative,
            IsIncludedIn,
            IsNotIncludedIn,
            IsShorterThan,
            IsLongerThan,
            ThisMonth,
            // Names the Windows Forms filter editor uses, appended so stored ids keep their
            // meaning. The first seven are the stored operations above; the last three have no
            // operation here and are never offered.
            IsNotEmpty = NotEmpty,
            /// <summary>
            /// An alias shares its target's value, so every method here treats it exactly as that
            /// operator; for example, GetDisplayName(LessThanDaysAgo) returns "in the last".
            /// </summary>
            LessThanDaysAgo = InLast,
            GreaterThanDaysAgo = InNext,
            InTheLast = GreaterRelative,
            NotInTheLast = LessRelative,
            IsBetweenDates = Between,
            IsNotBetweenDatess = NotBetween,
            /// <summary>
            /// ThisYear takes the value right after ThisMonth, and the next two follow in order;
            /// GetDisplayName gives them the empty string, and GetDate handles them through its
            /// fallback.
            /// </summary>
            ThisYear = ThisMonth + 1,
            InTheNext3Months,
            InTheNextMonth
        }
    }
}
