// Stand-in for the host's Lantedor.Mapping.Interface.IMapObjectView; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The view of a map object as the mapping engine places it.
    /// </summary>
    public interface IMapObjectView
    {
    }
}
