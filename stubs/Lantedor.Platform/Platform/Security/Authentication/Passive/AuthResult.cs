// Stand-in for the host's Lantedor.Platform.Security.Authentication.Passive.AuthResult; the host is not shipped.
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public enum AuthResult
    {
        Success
    }
}
