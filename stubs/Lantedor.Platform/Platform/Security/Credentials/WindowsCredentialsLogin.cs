// Stand-in for the host's Lantedor.Platform.Security.Credentials.WindowsCredentialsLogin; the host is not shipped.
namespace Lantedor.Platform.Security.Credentials
{
    /// <summary>
    /// When the logon offers to sign in with the Windows credentials.
    /// </summary>
    public enum WindowsCredentialsLogin
    {
        Never,
        Always
    }
}
