// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.PolygonTool, which was not shipped with the part.
using Lantedor.Platform.Windows.Controls.Tools;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The designer tool that draws polygons on the map.
    /// </summary>
    public class PolygonTool : DesignerTool
    {
    }
}
