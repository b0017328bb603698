// Stand-in for the host's Lantedor.Synergis.Routables.Events.EventBuilder; the host is not shipped.
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Synergis.Routables.Events
{
    public static class EventBuilder
    {
        /// <summary>
        /// The string resource that names the event type. This stand-in has no table and uses the
        /// event type's value.
        /// </summary>
        public static int GetName(EventType eventType) => (int)eventType;
    }
}
