// Stand-in for the map module's own Lantedor.Platform.Maps.Interfaces.BubbleManager, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// Keeps the tile and notification bubbles of the map items.
    /// </summary>
    public class BubbleManager
    {
    }
}
