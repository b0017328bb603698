// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlArcGISLicense; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The ArcGIS licence a map provider configuration holds.
    /// </summary>
    public class XmlArcGISLicense
    {
        public string License { get; set; }

        public string ClientId { get; set; }

        public string LicenseCode { get; set; }

        public string LicenseParameters { get; set; }
    }
}
