// Stand-in for the host's Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents.CustomEventPayload; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents
{
    /// <summary>
    /// The payload of a custom event placed on a map.
    /// </summary>
    public class CustomEventPayload
    {
        public Guid Id { get; set; }

        public Guid Type { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Icon { get; set; }

        public string TileContent { get; set; }

        /// <summary>How the event behaves on a map; null when it has no map behavior.</summary>
        public CustomEventMapBehavior MapBehavior { get; set; }
    }
}
