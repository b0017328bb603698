// Stand-in for the host's report settings of Lantedor.Synergis.Common.Interfaces.XmlBusinessObject; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class ReportSettingsXml
    {
        /// <summary>
        /// The metadata (annotation) fields that reads carry.
        /// </summary>
        public List<Metadata> MetadataValues { get; set; }
    }
}
