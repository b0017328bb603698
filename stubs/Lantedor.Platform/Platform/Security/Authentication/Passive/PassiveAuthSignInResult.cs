// Stand-in for the host's Lantedor.Platform.Security.Authentication.Passive.PassiveAuthSignInResult; the host is not shipped.
using System;

namespace Lantedor.Platform.Security.Authentication.Passive
{
    public class PassiveAuthSignInResult
    {
        public AuthResult Result { get; set; }

        public Exception CaughtException { get; set; }
    }
}
