using System;
using System.Security;
using System.Security.Principal;

namespace TelroTo.Business.Authentication
{
    /// <summary>
    /// The accounts of this machine. Under Mono a Windows identity is the Unix account of that name
    /// and the administrators are the members of its root group; Mono cannot check an account's
    /// password, so the account and its group are what is checked there.
    /// </summary>
    public static class WindowsAccounts
    {
        /// <summary>
        /// True when the account (DOMAIN\user, or user) exists here and is an administrator.
        /// </summary>
        public static bool IsAdministrator(string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                return false;
            }

            try
            {
                using (var identity = new WindowsIdentity(userName.Substring(userName.IndexOf('\\') + 1)))
                {
                    return !string.IsNullOrEmpty(identity.Name) && new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (Exception exception) when (exception is ArgumentException || exception is SecurityException || exception is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
