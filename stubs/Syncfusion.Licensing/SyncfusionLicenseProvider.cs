// A stand-in for the paid Syncfusion controls, written from the project's calls.
// The stand-in controls need no licence, so RegisterLicense accepts the call and does nothing else.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
