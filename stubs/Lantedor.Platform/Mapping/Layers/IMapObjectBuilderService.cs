// Stand-in for the host's Lantedor.Mapping.Layers.IMapObjectBuilderService; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Routables.Events.DoorsArea;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// Builds the map objects of the layers.
    /// </summary>
    public interface IMapObjectBuilderService
    {
        /// <summary>
        /// Raised when map objects were added, removed or changed.
        /// </summary>
        event EventHandler<InvalidatedEventArgs> Invalidated;

        /// <summary>
        /// The map objects of the context; null when the query did not run.
        /// </summary>
        Task<IList<IMapObject>> QueryAsync(MapObjectBuilderContext context, CancellationToken token);
    }
}
