using System.Collections.Specialized;
using System.Configuration;

namespace TelroTo.Common.Configuration
{
    /// <summary>
    /// Reads the update service's settings: the appSettings of the service's configuration file.
    /// </summary>
    public static class ServiceSettings
    {
        /// <summary>
        /// A copy made on first use: under Mono, System.Web (HttpUtility) puts its web configuration
        /// in place of the application's once it is used, and the appSettings would be lost.
        /// </summary>
        private static readonly NameValueCollection AppSettings = new NameValueCollection(ConfigurationManager.AppSettings);

        /// <summary>
        /// The value of the key, or null when it is absent or blank.
        /// </summary>
        public static string GetString(string key)
        {
            var value = AppSettings[key];
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        /// <summary>
        /// The value of the key as a number, or the default when it is absent or not a number.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            return int.TryParse(GetString(key), out var value) ? value : defaultValue;
        }
    }
}
