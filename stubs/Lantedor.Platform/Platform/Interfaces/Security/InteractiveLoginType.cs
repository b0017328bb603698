// Stand-in for the host's Lantedor.Platform.Interfaces.Security.InteractiveLoginType; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Security
{
    public enum InteractiveLoginType
    {
        WebAuthentication
    }
}
