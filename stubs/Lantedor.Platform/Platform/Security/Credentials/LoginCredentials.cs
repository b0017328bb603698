// Stand-in for the host's Lantedor.Platform.Security.Credentials.LoginCredentials; the host is not shipped.
using System.Security;

namespace Lantedor.Platform.Security.Credentials
{
    /// <summary>
    /// A user name and password.
    /// </summary>
    public class LoginCredentials : ILoginCredential
    {
        public string Username { get; set; }

        public SecureString Password { get; set; }

        public string TryGetUsername() => Username;
    }
}
