// Stand-in for the host's Lantedor.Mapping.Layers.IMapLayerBuilder; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// Builds the layers of a map.
    /// </summary>
    public interface IMapLayerBuilder
    {
        /// <summary>
        /// Builders run in ascending priority.
        /// </summary>
        int Priority { get; }

        Guid UniqueId { get; }

        bool IsSupported(IMapContext context);

        IList<IMapLayer> CreateLayers(IMapContext context);
    }
}
