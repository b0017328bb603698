// Stand-in for the host's Lantedor.Synergis.Routables.Events.DoorsArea.InvalidatedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Synergis.Routables.Events.DoorsArea
{
    public partial class InvalidatedEventArgs
    {
        public IList<IMapObject> AddedItems { get; set; }

        public IList<IMapObject> RemovedItems { get; set; }

        public IList<IMapObject> InvalidatedItems { get; set; }

        public IList<MapUpdate> Updates { get; set; }

        public bool ForceUpdate { get; set; }

        /// <summary>
        /// Whether the change concerns the map of the context.
        /// </summary>
        public bool IsSupported(MapObjectBuilderContext context) => true;
    }
}
