// Stand-in for the host's Lantedor.Mapping.Layers.MapObjectBuilderContext (what the map object builders and their invalidations are asked about); the host is not shipped.
using System;
using Lantedor.Mapping.Interface;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The map for which a builder creates map objects.
    /// </summary>
    public class MapObjectBuilderContext
    {
        public MapObjectBuilderContext(Guid mapId, LatLngRectangle viewArea, double scaleFactor, IPage page, ITileState tileState, bool forceRefresh = false)
        {
        }
    }
}
