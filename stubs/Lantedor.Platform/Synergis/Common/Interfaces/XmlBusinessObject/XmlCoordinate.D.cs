// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.XmlCoordinate; the host is not shipped.
using System.Globalization;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public partial class XmlCoordinate
    {

        /// <summary>The coordinate as text, "x;y" in the invariant culture.</summary>
        public string Serialize()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", X, Y);
        }
    }
}
