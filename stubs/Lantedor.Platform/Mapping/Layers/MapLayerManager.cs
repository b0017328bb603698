// Stand-in for the host's Lantedor.Mapping.Layers.MapLayerManager; the host is not shipped.
using System;
using System.Windows.Media;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The layer manager of a map control.
    /// </summary>
    public class MapLayerManager : LayerManager
    {
        /// <summary>
        /// Draws the visual on the layer.
        /// </summary>
        public void AddObject(Visual visual, Guid layerId)
        {
        }

        /// <summary>
        /// Marks the layer as holding views, for the layer lists that hide empty layers.
        /// </summary>
        public void IndicateHasContent(Guid layerId)
        {
        }
    }
}
