/*
 * Holds report values by string key. Reading a missing key returns null rather than throwing, and
 * setting a key overwrites any existing value.
 */
using System.Dynamic;

namespace ADFastReporter.Core;

public class DynamicReportItem
{
    private Dictionary<string, object> _dynamicFields = new();
    public object this[string key]
    {
        get
        {
            _dynamicFields.TryGetValue(key, out var result);
            return result;
        }
        set
        {
            _dynamicFields[key] = value;
        }
    }
}
