// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMapMonitoring; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// The monitoring of the maps (alarms and events per map).
    /// </summary>
    public interface IMapMonitoring
    {
    }
}
