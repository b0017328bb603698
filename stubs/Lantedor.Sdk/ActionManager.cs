// Stand-in for the SDK's action manager, which builds events and raises them in the system (the host SDK is not shipped).
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Events;

namespace Lantedor.Sdk
{
    public class ActionManager
    {
        private readonly List<Event> _raisedEvents = new List<Event>();

        /// <summary>The events raised so far, oldest first (a custom event as its CustomEventInstance).</summary>
        public IList<Event> RaisedEvents
        {
            get { return _raisedEvents.AsReadOnly(); }
        }

        /// <summary>A new event of this type from this source entity; custom events are CustomEventInstance.</summary>
        public Event BuildEvent(EventType eventType, Guid sourceGuid)
        {
            Event evt = eventType == EventType.CustomEvent ? new CustomEventInstance() : new Event();
            evt.EventType = eventType;
            evt.SourceGuid = sourceGuid;
            return evt;
        }

        /// <summary>The host passes the event on to the system; the stand-in has no system and keeps it in RaisedEvents.</summary>
        public void RaiseEvent(Event evt)
        {
            _raisedEvents.Add(evt);
        }
    }
}
