// Stand-in for the map module's own Lantedor.Platform.Maps.Items.ShapedEntityItem, which was not shipped with the part.
using System.Collections.Generic;
using System.Windows;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Base of the views that show an entity as a shape (an area).
    /// </summary>
    public abstract class ShapedEntityItem : EntityMapItem
    {
        protected ShapedEntityItem(IMapObject mapObject)
            : base(mapObject)
        {
        }

        public List<Point> Points { get; set; } = new List<Point>();
    }
}
