// Stand-in for the host's accept reasons settings of Lantedor.LicensePlateManagement.Common.Xml; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.Common.Xml
{
    public class AcceptReasonsSettingsXml
    {
        public List<AcceptReasonsGroupXml> AcceptReasonsGroups { get; set; } = new List<AcceptReasonsGroupXml>();
    }
}
