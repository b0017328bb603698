// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.PolygonCollection; the host is not shipped.
using System.Collections.ObjectModel;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class PolygonCollection : Collection<Polygon>
    {
    }
}
