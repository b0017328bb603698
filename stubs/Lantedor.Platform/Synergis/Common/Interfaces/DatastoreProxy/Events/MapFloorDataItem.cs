// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events.MapFloorDataItem; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events
{
    /// <summary>
    /// A floor of a floors area: its map and its alarms.
    /// </summary>
    public class MapFloorDataItem
    {
    }
}
