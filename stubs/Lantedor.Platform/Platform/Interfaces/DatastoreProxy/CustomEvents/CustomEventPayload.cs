// Stand-in for the host's Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents.CustomEventPayload; the host is not shipped.
namespace Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents
{
    /// <summary>
    /// The payload of a custom event placed on a map.
    /// </summary>
    public partial class CustomEventPayload
    {
    }
}
