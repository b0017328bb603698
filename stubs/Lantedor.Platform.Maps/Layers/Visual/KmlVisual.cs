// Stand-in for the map module's own Lantedor.Platform.Maps.Layers.Visual.KmlVisual, which was not shipped with the part.
using System.Windows;
using System.Windows.Media;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Layers.Visual
{
    /// <summary>
    /// Base of the visuals of a KML layer, placed at a coordinate of the map.
    /// </summary>
    public abstract class KmlVisual : DrawingVisual
    {
        protected Coordinate m_coordinate;

        protected IMapEngine m_mapEngine;

        protected KmlVisual(IMapObject mapObject)
        {
            MapObject = mapObject;
        }

        public IMapObject MapObject { get; }

        public Coordinate Location => m_coordinate;

        public Rect DesiredPosition { get; protected set; }

        public bool IsPositionValid { get; protected set; }

        public Visibility Visibility { get; set; }

        public virtual void ApplyVisibility()
        {
        }

        public virtual void MeasurePosition(IMapEngine mapEngine)
        {
            m_mapEngine = mapEngine;
        }

        public virtual void RepositionVisual(IMapEngine mapEngine)
        {
            m_mapEngine = mapEngine;
        }
    }
}
