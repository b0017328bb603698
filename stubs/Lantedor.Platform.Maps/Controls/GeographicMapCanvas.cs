// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.GeographicMapCanvas, which was not shipped with the part.
using Lantedor.Mapping;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The map canvas of a geographic (or image) map: the map control, its engine, its layers and the views over it.
    /// </summary>
    public class GeographicMapCanvas : MapCanvas
    {
        internal MapControl m_mapCtl;

        public MapControl MapControl => m_mapCtl;
    }
}
