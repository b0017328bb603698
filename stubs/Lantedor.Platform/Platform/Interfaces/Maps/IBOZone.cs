// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IBOZone; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A zone entity.
    /// </summary>
    public partial interface IBOZone : IBOEntity
    {
    }
}
