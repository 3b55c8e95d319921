using System.Collections.Generic;

namespace ADFastReporter.Models;

/// <summary>
/// One row of a report: the field values by field Id and the per-object lookups the field
/// processors share. A list left null has not been computed yet for this object.
/// </summary>
public class ReportRecord
{
    public Dictionary<int, object> FieldItems { get; set; } = new();
    public Dictionary<string, object> ExtraFieldItems { get; set; } = new();

    public List<string> MemberOf { get; set; }
    public List<string> InheritedMemberOf { get; set; }
    public List<string> MemberOfUniversal { get; set; } = new();
    public List<string> MemberOfLocal { get; set; } = new();
    public List<string> MemberOfGlobal { get; set; } = new();
    public List<string> MemberOfSecurity { get; set; } = new();
    public List<string> MemberOfDistribution { get; set; } = new();

    public List<string> ManagedAccount { get; set; }
    public string ManagerDesc { get; set; }
    public string ManagerAccType { get; set; }

    public int ChildCount { get; set; }
    public int ChildPcCount { get; set; }
    public int ChildGroupCount { get; set; }
    public int ChildUserCount { get; set; }
    public bool ChildsCounted { get; set; }

    public Dictionary<string, MemberData> Members { get; set; }
    public Dictionary<string, MemberData> InheritedMembers { get; set; }
}
