namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Why reading or writing the settings failed.
    /// </summary>
    public enum UnitAssistantSettingErrorCode
    {
        /// <summary>
        /// The settings are missing or empty.
        /// </summary>
        InvalidSetting,

        /// <summary>
        /// Json.NET failed to read or write them.
        /// </summary>
        SerializationError
    }
}
