using System.Collections.Generic;

namespace TelroTo.Common.Authentication
{
    /// <summary>
    /// Names used by the authentication of the web API.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Header of a request that carries the Security Center web token of its user, which the
        /// Security Center directory gave that user.
        /// </summary>
        public const string SecurityCenterWebTokenHeader = "SecurityCenterWebToken";

        /// <summary>
        /// Header of a /Token request that asks for the debug privilege with the service's debug
        /// API key.
        /// </summary>
        public const string DebugApiKeyHeader = "DebugApiKey";

        /// <summary>
        /// The privileges a caller can be granted.
        /// </summary>
        public static class Privileges
        {
            /// <summary>
            /// Every privilege the API and the web pages require.
            /// </summary>
            public static readonly IReadOnlyList<string> List = new[]
            {
                "Api",
                "Api/Debug",
                "Api/Diagnostics",
                "Api/Notifications",
                "Api/SecurityCenterCompact",
                "Api/SecurityCenterInstaller",
                "Web"
            };
        }
    }
}
