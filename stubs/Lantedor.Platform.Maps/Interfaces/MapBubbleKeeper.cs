// Stand-in for the map module's own Lantedor.Platform.Maps.Interfaces.MapBubbleKeeper, which was not shipped with the part.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Maps.Viewers.Bubbles;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Interfaces
{
    /// <summary>
    /// The moved tile bubbles of a map, kept to be shown again when the map comes back.
    /// </summary>
    public class MapBubbleKeeper
    {
        public Guid MapId { get; set; }

        public Dictionary<IMapObjectView, MapBubbleControl> PreviousBubbles { get; } = new Dictionary<IMapObjectView, MapBubbleControl>();
    }
}
