// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An entity that can be placed on maps.
    /// </summary>
    public partial interface IBOSupportMaps : IBOEntity
    {
    }
}
