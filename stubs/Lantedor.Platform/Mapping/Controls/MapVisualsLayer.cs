// Stand-in for the host's Lantedor.Mapping.Controls.MapVisualsLayer; the host is not shipped.
using System.Windows;

namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A layer of visuals drawn over the map.
    /// </summary>
    public partial class MapVisualsLayer : FrameworkElement
    {
    }
}
