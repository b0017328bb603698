// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.NavigationMenu, which was not shipped with the part.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Routables.Events.DoorsArea;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class NavigationMenu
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
