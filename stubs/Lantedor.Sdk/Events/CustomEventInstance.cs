// Stand-in for the SDK's raised custom event (id of the registered custom event and message) (the host SDK is not shipped).
using Lantedor.Sdk.Entities.CustomEvents;

namespace Lantedor.Sdk.Events
{
    public class CustomEventInstance : Event
    {
        public CustomEventId Id { get; set; }

        public string Message { get; set; }
    }
}
