// Stand-in for the host's Lantedor.Mapping.Interface.Layers.VisibleLayer; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A visible sub-layer of a custom map layer.
    /// </summary>
    public class VisibleLayer
    {
        public string Id { get; set; }

        public bool IsVisible { get; set; }

        public int Opacity { get; set; }

        public TimeSpan RefreshRateTs { get; set; }

        public List<VisibleLayer> SubLayers { get; set; }
    }
}
