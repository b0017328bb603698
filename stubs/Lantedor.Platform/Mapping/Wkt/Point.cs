// Stand-in for the host's Lantedor.Mapping.Wkt.Point; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text point.
    /// </summary>
    public class Point : Geometry
    {
        public Point(double? x, double? y)
            : this(x, y, null, null)
        {
        }

        public Point(double? x, double? y, double? z, double? m)
        {
            X = x;
            Y = y;
            Z = z;
            M = m;
        }

        public double? X { get; set; }

        public double? Y { get; set; }

        public double? Z { get; set; }

        public double? M { get; set; }
    }
}
