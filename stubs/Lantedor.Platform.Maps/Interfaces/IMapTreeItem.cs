// Stand-in for the map module's own Lantedor.Platform.Maps.Interfaces.IMapTreeItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// An entry of the layer tree.
    /// </summary>
    public interface IMapTreeItem
    {
    }
}
