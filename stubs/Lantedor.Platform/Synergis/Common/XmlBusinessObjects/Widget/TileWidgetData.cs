// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.Widget.TileWidgetData; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Widget
{
    /// <summary>
    /// The settings of a tile widget: the entity it shows.
    /// </summary>
    public class TileWidgetData
    {
        public Guid SelectedEntity { get; set; }
    }
}
