// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Xml.AcceptReasonsGroupXml; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.Common.Xml
{
    /// <summary>
    /// A group of accept reasons, keyed by the read attribute it sets.
    /// </summary>
    public class AcceptReasonsGroupXml
    {
        public string GroupName { get; set; }

        public string AttributeKey { get; set; }

        public int Index { get; set; }

        public List<AcceptReasonXml> AcceptReasons { get; set; } = new List<AcceptReasonXml>();
    }
}
