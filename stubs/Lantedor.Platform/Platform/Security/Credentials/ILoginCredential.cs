// Stand-in for the host's Lantedor.Platform.Security.Credentials.ILoginCredential; the host is not shipped.
namespace Lantedor.Platform.Security.Credentials
{
    public partial interface ILoginCredential
    {
    }
}
