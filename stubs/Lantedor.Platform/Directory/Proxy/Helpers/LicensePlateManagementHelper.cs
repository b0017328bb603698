// Stand-in for the host's Lantedor.Directory.Proxy.Helpers.LicensePlateManagementHelper; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class LicensePlateManagementHelper
    {
        /// <summary>
        /// The license plate management settings of the system configuration; this stand-in has none and gives null.
        /// </summary>
        public static SystemConfigurationXml GetLicensePlateManagementSettings(this IBOSystemConfiguration systemConfiguration) => null;
    }
}
