using System.Collections.Generic;

namespace TelroTo.Common.Authentication
{
    /// <summary>
    /// Names used by the authentication of the web API.
    /// </summary>
    public static class Constants
    {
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
