// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.CreateIncidentMenuItem, which was not shipped with the part.
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    /// <summary>
    /// The menu item that creates an incident at a place of the map.
    /// </summary>
    public class CreateIncidentMenuItem : MenuItem
    {
        public CreateIncidentMenuItem(IWorkspace workspace, Coordinate location)
        {
        }
    }
}
