// Stand-in for the host's Lantedor.Mapping.Wkt.Polygon; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Mapping.Wkt
{
    public partial class Polygon
    {

    }
}
