namespace ADFastReporter.Core;

/// <summary>
/// Account type and description of a manager, cached per manager DN for one report run.
/// </summary>
public class ManagerData
{
    public string AccountType { get; private set; }
    public string Description { get; private set; }

    public ManagerData(string accType, string desc)
    {
        AccountType = accType;
        Description = desc;
    }
}
