using TelroTo.Common.Configuration;

namespace TelroTo.Common.Constants
{
    /// <summary>
    /// Values shared by every part of the update service.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// HTTPS port of the web API when the settings name none; the main update service is
        /// reached by the other machines on it.
        /// </summary>
        public const int DefaultHttpsWebApiPort = 4595;

        /// <summary>
        /// HTTP port of the web API when the settings name none.
        /// </summary>
        public const int DefaultWebApiPort = 4594;

        /// <summary>
        /// The HTTP port of the web API: the WebApiPort setting of the service.
        /// </summary>
        public static int GetWebApiPort()
        {
            return ServiceSettings.GetInt("WebApiPort", DefaultWebApiPort);
        }

        /// <summary>
        /// The HTTPS port of the web API: the HttpsWebApiPort setting of the service.
        /// </summary>
        public static int GetHttpsWebApiPort()
        {
            return ServiceSettings.GetInt("HttpsWebApiPort", DefaultHttpsWebApiPort);
        }
    }
}
