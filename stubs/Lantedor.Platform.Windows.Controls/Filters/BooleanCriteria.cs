// Stand-in for the host's Lantedor.Platform.Windows.Controls.Filters.BooleanCriteria; the host is not shipped.
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// A yes/no criteria (a check box filter).
    /// </summary>
    [XmlRoot]
    public class BooleanCriteria : Criteria
    {
        public BooleanCriteria()
        {
        }

        public BooleanCriteria(bool value)
        {
            Value = value;
        }

        [XmlAttribute]
        public bool Value { get; set; }
    }
}
