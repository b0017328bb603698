// Stand-in for the host's Lantedor.Directory.Proxy.Helpers.LicensePlateManagementHelper; the host is not shipped.
using System.IO;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class LicensePlateManagementHelper
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(SystemConfigurationXml));

        /// <summary>
        /// The license plate management settings of the system configuration: its LicensePlateManagement element (the
        /// SystemConfigurationXml as XML, which the Config Tool saves) read back; null when the system has none.
        /// </summary>
        public static SystemConfigurationXml GetLicensePlateManagementSettings(this IBOSystemConfiguration systemConfiguration)
        {
            string xml = systemConfiguration.GetSystemConfigElement(SystemConfigurationType.LicensePlateManagement);
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            using (var reader = new StringReader(xml))
            {
                return (SystemConfigurationXml)s_serializer.Deserialize(reader);
            }
        }
    }
}
