// Stand-in for the host's Lantedor.Mapping.Interface.IMapTreeView; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The layer tree of a mapping engine.
    /// </summary>
    public interface IMapTreeView
    {
    }
}
