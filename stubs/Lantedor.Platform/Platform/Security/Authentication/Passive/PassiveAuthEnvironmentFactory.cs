// Stand-in for the host's Lantedor.Platform.Security.Authentication.Passive.PassiveAuthEnvironmentFactory; the host is not shipped.
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Security.Utilities;

namespace Lantedor.Platform.Security.Authentication.Passive
{
    public static class PassiveAuthEnvironmentFactory
    {
        public static ILoginEnvironment CreateEnvironment(PassiveAuthInfo info, InteractiveLoginType loginType) => null;
    }
}
