// Stand-in for the host's Lantedor.Mapping.Interface.Layers.CustomMapLayer; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer of a custom (WMS, Esri) map server.
    /// </summary>
    public class CustomMapLayer : ICustomMapLayer, ICloneable
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }

        public bool IsDisplayed { get; set; }

        public bool IsPartialChecked { get; set; }

        public int Opacity { get; set; }

        public TimeSpan RefreshRateTs { get; set; }

        public int ZIndex { get; set; }

        public List<VisibleLayer> SubLayers { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public string ParentLayerId { get; set; }
    }
}
