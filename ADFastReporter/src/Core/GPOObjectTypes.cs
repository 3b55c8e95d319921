namespace ADFastReporter.Core;

/// <summary>
/// Which objects linked to a GPO are listed: all kinds, sites, organizational units or domains.
/// </summary>
public enum GPOObjectTypes
{
    ALL = -1,
    SITE = 1,
    OU = 2,
    DOMAIN = 3
}
