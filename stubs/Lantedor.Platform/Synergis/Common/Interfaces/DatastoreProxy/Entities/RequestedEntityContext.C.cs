// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.RequestedEntityContext; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial class RequestedEntityContext
    {
        /// <summary>
        /// The map object asked for, when one in particular is; null otherwise.
        /// </summary>
        public IMapObject MapObject { get; set; }
    }
}
