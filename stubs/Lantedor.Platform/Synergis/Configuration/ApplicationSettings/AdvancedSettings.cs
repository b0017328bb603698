// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.AdvancedSettings; the host is not shipped.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The advanced settings of the system configuration, kept as XML.
    /// </summary>
    public class AdvancedSettings
    {
        public List<AdvancedSetting> Settings { get; set; } = new List<AdvancedSetting>();

        public static AdvancedSettings Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (AdvancedSettings)new XmlSerializer(typeof(AdvancedSettings)).Deserialize(reader);
            }
        }
    }
}
