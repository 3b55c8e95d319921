using System;
using System.Collections.Generic;

namespace ADFastReporterLib
{
    /// <summary>
    /// One result row: the values of one directory object, keyed by field id, plus the values
    /// Generator works out along the way. Lists that stay null are "not computed yet".
    /// </summary>
    public class ReportRecord
    {
        public Dictionary<int, object> FieldItems { get; set; }
        public Dictionary<string, object> ExtraFieldItems { get; set; }

        public List<string> MemberOf { get; set; }
        public List<string> InheritedMemberOf { get; set; }
        public List<string> MemberOfUniversal { get; set; }
        public List<string> MemberOfLocal { get; set; }
        public List<string> MemberOfGlobal { get; set; }
        public List<string> MemberOfSecurity { get; set; }
        public List<string> MemberOfDistribution { get; set; }

        public Dictionary<string, MemberData> Members { get; set; }
        public Dictionary<string, MemberData> InheritedMembers { get; set; }
        public List<string> ManagedAccount { get; set; }

        public string ManagerDesc { get; set; }
        public string ManagerAccType { get; set; }

        public int ChildCount { get; set; }
        public int ChildGroupCount { get; set; }
        public int ChildPcCount { get; set; }
        public int ChildUserCount { get; set; }
        public bool ChildsCounted { get; set; }

        /// <summary>
        /// A null fieldItems starts the record with an empty value map.
        /// </summary>
        public ReportRecord(bool childsCounted, Dictionary<int, object> fieldItems)
        {
            ChildsCounted = childsCounted;
            FieldItems = fieldItems ?? new Dictionary<int, object>();
            ExtraFieldItems = new Dictionary<string, object>();
            MemberOfUniversal = new List<string>();
            MemberOfLocal = new List<string>();
            MemberOfGlobal = new List<string>();
            MemberOfSecurity = new List<string>();
            MemberOfDistribution = new List<string>();
        }
    }
}
