// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectsReference; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// Gives the map objects a map holds.
    /// </summary>
    public partial interface IMapObjectsReference
    {
    }
}
