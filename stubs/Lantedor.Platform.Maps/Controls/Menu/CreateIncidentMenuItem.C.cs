// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.CreateIncidentMenuItem, which was not shipped with the part.
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    public partial class CreateIncidentMenuItem
    {
        public CreateIncidentMenuItem(IWorkspace workspace, Coordinate location)
        {
        }
    }
}
