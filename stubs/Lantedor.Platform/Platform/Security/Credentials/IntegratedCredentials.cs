// Stand-in for the host's Lantedor.Platform.Security.Credentials.IntegratedCredentials; the host is not shipped.
namespace Lantedor.Platform.Security.Credentials
{
    /// <summary>
    /// The Windows credentials of the current user.
    /// </summary>
    public class IntegratedCredentials : ILoginCredential
    {
        public string TryGetUsername() => CredentialUtilities.CurrentUsername;
    }
}
