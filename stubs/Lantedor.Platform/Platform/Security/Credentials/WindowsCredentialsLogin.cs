// Stand-in for the host's Lantedor.Platform.Security.Credentials.WindowsCredentialsLogin; the host is not shipped.
namespace Lantedor.Platform.Security.Credentials
{
    public class WindowsCredentialsLogin
    {
    }
}
