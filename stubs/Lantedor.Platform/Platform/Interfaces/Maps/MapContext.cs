// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.MapContext; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The map (and its mapping engine) the views are created for.
    /// </summary>
    public class MapContext : IMapContext
    {
        public MapContext(Guid mapId, bool isDesignMode, Guid mappingIdentifier)
        {
            MapId = mapId;
            IsDesignMode = isDesignMode;
            MappingIdentifier = mappingIdentifier;
        }

        public Guid MapId { get; }

        public bool IsDesignMode { get; }

        public Guid MappingIdentifier { get; }
    }
}
