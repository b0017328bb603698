// Stand-in for the host's Lantedor.Mapping.Interface.Layers.LayerSerializationData; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// The saved state of a layer.
    /// </summary>
    public class LayerSerializationData
    {
        public Guid Id { get; set; }

        public bool IsDisplayed { get; set; }
    }
}
