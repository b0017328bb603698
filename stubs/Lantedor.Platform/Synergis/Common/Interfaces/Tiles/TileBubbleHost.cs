// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.TileBubbleHost; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Hosts the tile bubbles shown over a map.
    /// </summary>
    public class TileBubbleHost
    {
    }
}
