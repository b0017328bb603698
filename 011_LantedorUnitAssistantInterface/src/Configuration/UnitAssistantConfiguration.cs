using Lantedor.Configuration;
using Lantedor.UnitAssistant.Interface.Settings;
using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    /// <summary>
    /// Builds the configuration of the Unit Assistant
    /// </summary>
    public class UnitAssistantConfiguration
    {
        /// <summary>
        /// The unique instance 
        /// </summary>
        private static UnitAssistantConfiguration s_instance;

        /// <summary>
        /// The instance of the UnitAssistantConfiguration.
        /// </summary>
        public static UnitAssistantConfiguration Instance
        {
            // The first read without an earlier Initialize call builds default settings. The check
            // is not locked, so concurrent first reads may each build an instance and the last one
            // written wins.
            get
            {
                if (s_instance == null)
                {
                    Initialize(new UnitAssistantSettingsBuilder().WithDefaultSettings().Build());
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Gets the settings for each features
        /// </summary>
		public UnitAssistantSettings Settings { get; set; }

		/// <summary>
        /// Initialize the instance of the client with the specified settings
        /// </summary>
        /// <param name="settings"> Settings rerwieved from the server </param>
        public static void Initialize(UnitAssistantSettings settings)
        {
            // Replaces any existing instance, including one already created with defaults, so
            // callers holding the previous instance keep the old settings.
            s_instance = new UnitAssistantConfiguration(settings);
        }

        /// <summary>
        /// Lets Json.NET build the private constructor from a JSON object with a settings member.
        /// </summary>
        [JsonConstructor]
		private UnitAssistantConfiguration(UnitAssistantSettings settings)
        {
            Settings = settings;
        }

   
	}
}
