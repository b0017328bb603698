// Stand-in for the host's Lantedor.Synergis.Routables.Events.DoorsArea.InvalidatedEventArgs; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Synergis.Routables.Events.DoorsArea
{
    /// <summary>
    /// Raised when a builder's map objects changed.
    /// </summary>
    public class InvalidatedEventArgs : EventArgs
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
