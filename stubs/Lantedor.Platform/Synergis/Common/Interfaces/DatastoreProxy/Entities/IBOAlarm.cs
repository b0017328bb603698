// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAlarm; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An alarm entity.
    /// </summary>
    public partial interface IBOAlarm : IBOEntity
    {
    }
}
