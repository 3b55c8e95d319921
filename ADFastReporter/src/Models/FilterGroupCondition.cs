/*
 * Names the two joins for a filter group: AND is 0 and OR is 1.
 */
namespace ADFastReporter.Models;

public enum FilterGroupCondition
{
    AND,
    OR
}
