// Stand-in for the host's Lantedor.Platform.Security.Authentication.Passive.PassiveAuthSignInResult; the host is not shipped.
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public partial class PassiveAuthSignInResult
    {
    }
}
