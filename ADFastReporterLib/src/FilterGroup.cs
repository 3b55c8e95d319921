/*
 * Groups report filters to be evaluated together, with a local-group flag and a stored result.
 */
using System.Collections.Generic;

namespace ADFastReporterLib
{
  public class FilterGroup
  {
    public bool LocalGroup { get; set; }

    public List<ReportFilter> Group { get; set; }

    public bool FilterResult { get; set; }

    public FilterGroup()
    {
      this.Group = new List<ReportFilter>();
      this.LocalGroup = false;
    }
  }
}
