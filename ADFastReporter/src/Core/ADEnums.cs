namespace ADFastReporter.Core;

public static class ADEnums
{
    /// <summary>
    /// userAccountControl bits (ADS_USER_FLAG_ENUM) the code tests.
    /// </summary>
    public enum ADS_USER_FLAG_ENUM
    {
        ADS_UF_DONT_EXPIRE_PASSWD = 0x10000
    }
}
