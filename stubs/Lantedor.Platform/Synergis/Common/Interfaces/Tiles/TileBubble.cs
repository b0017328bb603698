// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.TileBubble; the host is not shipped.
using System.Windows;
using Lantedor.Geometry;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// The bubble around a tile: it can be moved (by pixels or to a coordinate) and pinned.
    /// </summary>
    public class TileBubble
    {
        public bool IsMoved { get; set; }

        public Point MovedOffset { get; set; }

        public Coordinate MovedCoordinateLocation { get; set; }

        public bool IsPinned { get; set; }
    }
}
