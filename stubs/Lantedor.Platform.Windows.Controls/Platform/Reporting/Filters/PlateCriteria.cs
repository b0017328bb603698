// Stand-in for the host's plate criteria (Lantedor.Platform.Reporting.Filters); the host is not shipped.
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Reporting.Filters
{
    /// <summary>
    /// The plates searched: a list typed by the user, matched whole or in part.
    /// </summary>
    public class PlateCriteria : Criteria
    {
        [XmlAttribute]
        public string Plate { get; set; }

        [XmlAttribute]
        public bool IsPartial { get; set; }
    }
}
