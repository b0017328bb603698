// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.MiniMapStateMenuItem, which was not shipped with the part.
using System;
using System.Windows.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    /// <summary>
    /// The menu item that shows or hides the mini map.
    /// </summary>
    public class MiniMapStateMenuItem : MenuItem
    {
        /// <summary>
        /// Binds the item to the page's mini map; the handler is raised when the item changes its visibility.
        /// </summary>
        public void Initialize(IMapPage mapPage, IMiniMap miniMap, EventHandler visibilityChanged)
        {
        }
    }
}
