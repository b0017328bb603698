// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMonitor; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// A monitor entity.
    /// </summary>
    public interface IBOMonitor : IBOEntity
    {
    }
}
