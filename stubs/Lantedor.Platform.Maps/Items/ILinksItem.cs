// Stand-in for the map module's own Lantedor.Platform.Maps.Items.ILinksItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// A map item that shows a box of links to entities.
    /// </summary>
    public interface ILinksItem
    {
        bool IsLinksBoxOpen { get; }
    }
}
