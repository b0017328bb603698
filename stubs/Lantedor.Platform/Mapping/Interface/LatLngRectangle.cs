// Stand-in for the host's Lantedor.Mapping.Interface.LatLngRectangle; the host is not shipped.
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A geographic area between a top-left and a bottom-right coordinate.
    /// </summary>
    public partial struct LatLngRectangle
    {
        public static readonly LatLngRectangle Empty = new LatLngRectangle();

        public LatLngRectangle(Coordinate topLeft, Coordinate bottomRight)
        {
            TopLeft = topLeft;
            BottomRight = bottomRight;
        }

        public LatLngRectangle(double top, double left, double bottom, double right)
            : this(new Coordinate(top, left), new Coordinate(bottom, right))
        {
        }

        public Coordinate TopLeft { get; }

        public Coordinate BottomRight { get; }
    }
}
