// Stand-in for the SDK's action manager, which builds events and raises them in the system (the host SDK is not shipped).
using System;
using Lantedor.Sdk.Events;

namespace Lantedor.Sdk
{
    public class ActionManager
    {
        /// <summary>A new event of this type from this source entity; custom events are CustomEventInstance.</summary>
        public Event BuildEvent(EventType eventType, Guid sourceGuid)
        {
            Event evt = eventType == EventType.CustomEvent ? new CustomEventInstance() : new Event();
            evt.EventType = eventType;
            evt.SourceGuid = sourceGuid;
            return evt;
        }

        /// <summary>The host passes the event on to the system; the stand-in has no system to pass it to.</summary>
        public void RaiseEvent(Event evt)
        {
        }
    }
}
