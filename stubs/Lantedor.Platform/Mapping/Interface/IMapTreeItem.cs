// Stand-in for the host's Lantedor.Mapping.Interface.IMapTreeItem; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// An entry of the layer tree (a map, a folder or a layer).
    /// </summary>
    public partial interface IMapTreeItem
    {
    }
}
