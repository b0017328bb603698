// Stand-in for the host's Lantedor.Mapping.Wkt.Point; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    public partial class Point
    {
        public Point(double? x, double? y)
        {
            X = x;
            Y = y;
        }

        public double? X { get; }

        public double? Y { get; }
    }
}
