// Stand-in for the SDK's Lantedor.Sdk.Events.Event, an event raised in the system (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Events
{
    public class Event
    {
        public EventType EventType { get; set; }

        public Guid SourceGuid { get; set; }
    }
}
