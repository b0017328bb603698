using System.Collections.Generic;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// The specific settings of one Unit Assistant role, stored as a flat dictionary of strings
    /// (see <see cref="Common.UnitAssistantXmlInfo"/>). A new instance holds the default settings.
    /// </summary>
    public class UnitAssistantSettings : Settings
    {
        /// <summary>
        /// Settings of the role's certificate management.
        /// </summary>
        public CertificateManagementSettings CertificateManagement { get; set; } = new CertificateManagementSettings();

        /// <summary>
        /// Returns every setting under its property name.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            var values = new Dictionary<string, string>();
            WriteTo(values);
            return values;
        }

        /// <summary>
        /// Builds settings from stored values; settings missing from them keep their defaults, and
        /// unknown keys are ignored.
        /// </summary>
        public static UnitAssistantSettings Parse(IDictionary<string, string> values)
        {
            var settings = new UnitAssistantSettings();
            settings.ReadFrom(values);
            return settings;
        }
    }
}
