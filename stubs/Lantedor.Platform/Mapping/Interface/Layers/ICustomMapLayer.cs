// Stand-in for the host's Lantedor.Mapping.Interface.Layers.ICustomMapLayer; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer of a custom (WMS, Esri) map server.
    /// </summary>
    public interface ICustomMapLayer
    {
        string Id { get; }

        string Title { get; }

        string Url { get; }

        bool IsDisplayed { get; }

        /// <summary>The opacity in percent.</summary>
        int Opacity { get; }

        TimeSpan RefreshRateTs { get; }

        int ZIndex { get; }

        List<VisibleLayer> SubLayers { get; }

        /// <summary>Null or "-1" when the layer has no parent.</summary>
        string ParentLayerId { get; }
    }
}
