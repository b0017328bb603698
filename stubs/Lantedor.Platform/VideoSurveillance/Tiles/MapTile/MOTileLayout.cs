// Stand-in for the host's Lantedor.VideoSurveillance.Tiles.MapTile.MOTileLayout; the host is not shipped.
using System;

namespace Lantedor.VideoSurveillance.Tiles.MapTile
{
    /// <summary>
    /// The layout of a map shown in a tile.
    /// </summary>
    public class MOTileLayout
    {
        /// <summary>
        /// The entity the layout is linked to, if any.
        /// </summary>
        public Guid? Link { get; set; }
    }
}
