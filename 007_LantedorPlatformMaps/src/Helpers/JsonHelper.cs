using Lantedor.Mapping.Interface.Layers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Helper class for Json handling.
    /// </summary>
    public static class JsonHelper
    {
        #region Methods

        /// <summary>
        /// Extension method used to return url with ?f=json at the end.
        /// </summary>
        /// <param name="value">The source URL/URI.</param>
        /// <returns>Url with extensions.</returns>
        public static string GetJson(this string value)
        {
            // The suffix is appended as-is, so the value is expected to carry no query string. A
            // null value stays null.
            return value == null ? value : value + "?f=json";
        }

        /// <summary>
        /// Get folders extension.
        /// </summary>
        /// <param name="value">The source JObject.</param>
        /// <returns>A JToken of the folders properties.</returns>
        public static JToken GetFolders(this JObject value)
        {
            return value?["folders"];
        }

        /// <summary>
        /// Get services extension.
        /// </summary>
        /// <param name="value">The source JObject.</param>
        /// <returns>A JToken of the services properties.</returns>
        public static JToken GetServices(this JObject value)
        {
            return value?["services"];
        }

        /// <summary>
        /// Get type extension.
        /// </summary>
        /// <param name="value">The source JToken.</param>
        /// <returns>The service type string.</returns>
        public static string Type(this JToken value)
        {
            // Only a null token gives an empty string. A token that lacks "type" gives null.
            return value == null ? string.Empty : (string)value["type"];
        }

        /// <summary>
        /// Get name extension.
        /// </summary>
        /// <param name="value">The source JToken.</param>
        /// <returns>The service name string.</returns>
        public static string Name(this JToken value)
        {
            // Only a null token gives an empty string. A token that lacks "name" gives null.
            return value == null ? string.Empty : (string)value["name"];
        }

        /// <summary>
        /// Returns true is the specified JObject represents a TiledMapServer, otherwise false.
        /// </summary>
        /// <param name="value">JObject to verify.</param>
        /// <returns>True is the specified JObject represents a TiledMapServer, otherwise false.</returns>
        public static bool IsTiledMapServer(this JObject value)
        {
            // Only the presence of "tileInfo" is tested, not its content. A null object gives
            // false.
            return value?["tileInfo"] != null;
        }

        /// <summary>
        /// Returns true is the specified string is an type implemented by TiledMapServer, otherwise false.
        /// </summary>
        /// <param name="value">string to verify.</param>
        /// <returns>True is the specified string is an type implemented by TiledMapServer, otherwise false.</returns>
        public static bool IsMapServer(this string value)
        {
            return value.EqualsIgnoreCase("mapserver");
        }

        /// <summary>
        /// Indicates whether a specified ICustomMapLayser has a non-default ParentLayerId.
        /// </summary>
        /// <param name="value">The ICustomMaplay to determine.</param>
        /// <returns>True if layer has a parent.</returns>
        public static bool HasParent(this ICustomMapLayer value)
        {
            // Both null and "-1" mean the layer has no parent.
            return value.ParentLayerId != null && value.ParentLayerId != "-1";
        }

        #endregion
    }
}
