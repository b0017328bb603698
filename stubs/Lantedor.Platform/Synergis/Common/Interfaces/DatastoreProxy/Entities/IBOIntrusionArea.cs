// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOIntrusionArea; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An intrusion detection area entity.
    /// </summary>
    public partial interface IBOIntrusionArea : IBOEntity
    {
    }
}
