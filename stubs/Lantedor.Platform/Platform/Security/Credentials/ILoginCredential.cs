// Stand-in for the host's Lantedor.Platform.Security.Credentials.ILoginCredential; the host is not shipped.
namespace Lantedor.Platform.Security.Credentials
{
    public interface ILoginCredential
    {
        /// <summary>
        /// The user name of the credential, or null when it has none.
        /// </summary>
        string TryGetUsername();
    }
}
