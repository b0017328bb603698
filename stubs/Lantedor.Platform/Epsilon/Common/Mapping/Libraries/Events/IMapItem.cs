// Stand-in for the host's Lantedor.Epsilon.Common.Mapping.Libraries.Events.IMapItem; the host is not shipped.
namespace Lantedor.Epsilon.Common.Mapping.Libraries.Events
{
    /// <summary>
    /// An item of a map, as the map events see it.
    /// </summary>
    public interface IMapItem
    {
    }
}
