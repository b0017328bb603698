// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.SystemConfigurationXml; the host is not shipped.
using Lantedor.LicensePlateManagement.Common.Xml;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    /// <summary>
    /// The license plate management part of the system configuration.
    /// </summary>
    public class SystemConfigurationXml
    {
        public ReportSettingsXml ReportSettings { get; set; }

        public AcceptReasonsSettingsXml AcceptReasonsSettings { get; set; } = new AcceptReasonsSettingsXml();
    }
}
