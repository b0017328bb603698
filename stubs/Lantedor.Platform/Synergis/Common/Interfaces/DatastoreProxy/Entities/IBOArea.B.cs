// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOArea; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An area, which can have a map.
    /// </summary>
    public partial interface IBOArea : IBOSupportMaps
    {
    }
}
