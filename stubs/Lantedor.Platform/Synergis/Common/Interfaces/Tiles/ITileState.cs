// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.ITileState; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// One tile of a tile layout and the content it shows.
    /// </summary>
    public interface ITileState
    {
        bool IsSelected { get; }

        ITileContent Current { get; }

        ITileContent CurrentOverride { get; }
    }
}
