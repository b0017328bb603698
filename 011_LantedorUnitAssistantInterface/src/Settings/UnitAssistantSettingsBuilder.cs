namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Builds the settings used when none were received from the server.
    /// </summary>
    public class UnitAssistantSettingsBuilder
    {
        private UnitAssistantSettings m_settings = new UnitAssistantSettings();

        /// <summary>
        /// Starts again from the default settings.
        /// </summary>
        public UnitAssistantSettingsBuilder WithDefaultSettings()
        {
            m_settings = new UnitAssistantSettings();
            return this;
        }

        public UnitAssistantSettings Build()
        {
            return m_settings;
        }
    }
}
