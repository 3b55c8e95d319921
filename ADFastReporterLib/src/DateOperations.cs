using System;

namespace ADFastReporterLib
{
    /// <summary>
    /// Date operations for use in date filters
    /// </summary>
    public class DateOperations
    {
        /// <summary>
        /// Date options enumeration
        /// </summary>
        public enum DateValues
        {
            /// <summary>
            /// Today date enumaration
            /// </summary>
            Today,
            /// <summary>
            /// Yesterday date enumaration
            /// </summary>
            Yesterday
        };

        /// <summary>
        /// Date type
        /// </summary>
        public DateValues DateType { get; private set; }

        /// <summary>
        /// Date options constructor
        /// </summary>
        /// <param name="dv">Date option value</param>
        public DateOperations(DateValues dv)
        {
            DateType = dv;
        }

        /// <summary>
        /// Returns string containing displayed date option value
        /// </summary>
        /// <param name="dv">Date option value</param>
        public static string GetDisplayName(DateValues dv)
        {
            switch (dv)
            {
                case DateValues.Today:
                    return "today";
                case DateValues.Yesterday:
                    return "yesterday";
                default:
                    // Values outside the enumeration display as an empty string, unlike GetDate,
                    // which treats them as today.
                    return "";
            }
        }

        /// <summary>
        /// Gets the date of the date option in universal time
        /// </summary>
        public DateTime GetDate()
        {
            switch (DateType)
            {
                case DateValues.Today:
                    // DateTime.Today is local midnight, so converting gives the UTC instant of the
                    // local day's start; east of UTC this falls on the previous calendar date.
                    return DateTime.Today.ToUniversalTime();
                case DateValues.Yesterday:
                    // Subtracting the day before converting keeps the local midnight, so a
                    // daylight saving change between the two days is absorbed by the conversion.
                    return DateTime.Today.AddDays(-1).ToUniversalTime();
                default:
                    // Values outside the enumeration fall back to today rather than throwing.
                    return DateTime.Today.ToUniversalTime();
            }
        }

        /// <summary>
        /// Gets date option
        /// </summary>
        public override string ToString()
        {
            return GetDisplayName(DateType);
        }

        /// <summary>
        /// Tests for equality
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public override bool Equals(object obj)
        {
            // Exact type match means a derived instance never equals a base instance with the same
            // option, keeping the comparison symmetric.
            return obj != null && obj.GetType() == this.GetType() && ((DateOperations)obj).DateType == this.DateType;
        }

        /// <summary>
        /// Computes hashcode
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes only the option, matching Equals, so equal options land in the same bucket.
            return this.DateType.GetHashCode();
        }

        /// <summary>
        /// Checks if objects are equal
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public bool Equals(DateOperations obj)
        {
            return obj != null && obj.GetType() == this.GetType() && obj.DateType == this.DateType;
        }
    }
}
