// Stand-in for the host's Lantedor.Platform.Security.Credentials.CredentialUtilities; the host is not shipped.
using System;

namespace Lantedor.Platform.Security.Credentials
{
    public static class CredentialUtilities
    {
        public static string CurrentUsername => Environment.UserName;
    }
}
