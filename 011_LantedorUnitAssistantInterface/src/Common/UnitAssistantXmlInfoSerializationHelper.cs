/*
 * Converts UnitAssistantXmlInfo to and from JSON with Newtonsoft.Json, and rejects objects that
 * lack a settings dictionary. Json.NET failures are rethrown as UnitAssistantSettingException with
 * the SerializationError code. Missing settings and empty output are reported with the
 * InvalidSetting code instead.
 */
using System;
using Lantedor.UnitAssistant.Interface.Settings;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Interface.Common
{
    /// <summary>
    /// Helper class for serializing and deserializing UnitAssistantXmlInfo.
    /// </summary>
    public static class UnitAssistantXmlInfoSerializationHelper
    {
        /// <summary>
        /// Serialize a UnitAssistantXmlInfo object to a string representing a json object.
        /// </summary>
        public static String Serialize(UnitAssistantXmlInfo xmlInfo)
        {
            Guard.ArgumentNotNull(xmlInfo, nameof(xmlInfo));

            // Checked before serializing, so a null settings dictionary is reported as
            // InvalidSetting rather than written out as a JSON null.
            if (xmlInfo.UnitAssistantSettings == null)
            {
                throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.InvalidSetting);
            }

            try
            {
                string result = JsonConvert.SerializeObject(xmlInfo);

                if (string.IsNullOrEmpty(result))
                {
                    // This exception is not a JsonException, so it passes through the catch below
                    // unchanged.
                    throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.InvalidSetting);
                }

                return result;
            }
            catch (JsonException e)
            {
                throw new UnitAssistantSettingException("An error occured while trying to serialize ", e, UnitAssistantSettingErrorCode.SerializationError);
            }
        }
        /// <summary>
        /// Deserialize a string to a UnitAssistantXmlInfo object.
        /// </summary>
        public static UnitAssistantXmlInfo Deserialize(string serializedXmlInfo)
        {
            Guard.ArgumentNotNull(serializedXmlInfo, nameof(serializedXmlInfo));

            // An empty string yields a new object with default settings and skips parsing, while
            // whitespace-only input still goes to the parser.
            if (serializedXmlInfo == string.Empty)
            {
                return new UnitAssistantXmlInfo();
            }

            try
            {
                UnitAssistantXmlInfo result = JsonConvert.DeserializeObject<UnitAssistantXmlInfo>(serializedXmlInfo);
                // The null-conditional covers input such as the JSON literal null, for which
                // DeserializeObject returns null. The check also catches an explicit null settings
                // property.
                if (result?.UnitAssistantSettings == null)
                {
                    throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.InvalidSetting);
                }

                return result;
            }
            catch (JsonException e)
            {
                throw new UnitAssistantSettingException("An error occured while trying to deserialize ", e, UnitAssistantSettingErrorCode.SerializationError);
            }
        }
    }
}
