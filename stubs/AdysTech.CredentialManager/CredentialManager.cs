// A stand-in for AdysTech.CredentialManager (not served), written from the project's calls:
// it keeps the project's calls as written and hands them on to Meziantou.Framework.Win32.CredentialManager.
using System.Net;
using Meziantou.Framework.Win32;

namespace AdysTech.CredentialManager
{
    public enum CredentialType
    {
        Generic = 1
    }

    public static class CredentialManager
    {
        public static void SaveCredentials(string target, NetworkCredential credential)
        {
            Meziantou.Framework.Win32.CredentialManager.WriteCredential(target, credential.UserName, credential.Password, CredentialPersistence.LocalMachine);
        }

        public static void RemoveCredentials(string target, CredentialType type)
        {
            Meziantou.Framework.Win32.CredentialManager.DeleteCredential(target, (Meziantou.Framework.Win32.CredentialType)type);
        }
    }
}
