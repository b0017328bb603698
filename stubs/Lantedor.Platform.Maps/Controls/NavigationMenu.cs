// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.NavigationMenu, which was not shipped with the part.
using System;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Routables.Events.DoorsArea;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The navigation menu of a map (the maps to go to).
    /// </summary>
    public class NavigationMenu : ContextMenu
    {
        /// <summary>
        /// Raised when a map is chosen in the menu.
        /// </summary>
        public event EventHandler<MapEventArgs> MapSelected;

        public void Initialize(IWorkspace workspace)
        {
        }

        /// <summary>
        /// Selects the entity in the menu; false when the menu does not hold it.
        /// </summary>
        public bool SelectEntity(Guid entityId) => false;

        public void Refresh()
        {
        }
    }
}
