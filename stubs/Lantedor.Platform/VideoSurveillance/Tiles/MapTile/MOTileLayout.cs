// Stand-in for the host's Lantedor.VideoSurveillance.Tiles.MapTile.MOTileLayout; the host is not shipped.
namespace Lantedor.VideoSurveillance.Tiles.MapTile
{
    /// <summary>
    /// The layout of a map shown in a tile.
    /// </summary>
    public partial class MOTileLayout
    {
    }
}
