// Stand-in for the host's Lantedor.Mapping.Interface.IMapTreeItem; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    public partial interface IMapTreeItem
    {
    }
}
