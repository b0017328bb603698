// Stand-in for the host's Lantedor.Mapping.Wkt.Point; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    public partial class Point
    {

    }
}
