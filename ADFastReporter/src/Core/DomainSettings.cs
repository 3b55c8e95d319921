/*
 * Reads the domain's maximum password age and lockout duration from the root entry with a
 * base-scope search. Lazy defers the read until either property is first accessed, then reuses the
 * pair. An attribute that is missing stays TimeSpan.MinValue.
 */
using System.DirectoryServices;

namespace ADFastReporter.Core;

public class DomainSettings
{
    private readonly DirectoryEntry _rootEntry;
    private readonly Lazy<(TimeSpan maxPwdAge, TimeSpan lockoutDuration)> _domainValues;

    public DomainSettings(DirectoryEntry rootEntry)
    {
        _rootEntry = rootEntry;
        _domainValues = new(() => LoadDomainValues());
    }

    public TimeSpan MaxPwdAge => _domainValues.Value.maxPwdAge;
    public TimeSpan LockoutDuration => _domainValues.Value.lockoutDuration;

    private (TimeSpan maxPwdAge, TimeSpan lockoutDuration) LoadDomainValues()
    {
        var maxPwdAge = TimeSpan.MinValue;

        var lockoutDuration = TimeSpan.MinValue;

        using (var clockSearcher = new DirectorySearcher(_rootEntry, "(objectClass=*)", null, SearchScope.Base))
        {
            var clock = clockSearcher.FindOne();

            if (clock.Properties.Contains("maxPwdAge"))
            {
                // Duration takes the absolute value, so a stored -864000000000 ticks becomes one
                // day.
                maxPwdAge = TimeSpan.FromTicks((long)(clock.Properties["maxPwdAge"][0]));

                // The guard matters because Duration throws OverflowException on
                // TimeSpan.MinValue.
                if (maxPwdAge != TimeSpan.MinValue)
                {
                    maxPwdAge = maxPwdAge.Duration();
                }
            }

            if (clock.Properties.Contains("lockoutDuration"))
            {
                lockoutDuration = TimeSpan.FromTicks((long)(clock.Properties["lockoutDuration"][0]));

                if (lockoutDuration != TimeSpan.MinValue)
                {
                    lockoutDuration = lockoutDuration.Duration();
                }
            }
        }

        return (maxPwdAge, lockoutDuration);
    }
}
