// Stand-in for the host's Lantedor.Mapping.MapTreeItem; the host is not shipped.
using Lantedor.Mapping.Interface;

namespace Lantedor.Mapping
{
    /// <summary>
    /// An entry of the layer tree (a map, a folder or a layer).
    /// </summary>
    public partial class MapTreeItem : IMapTreeItem
    {
    }
}
