// Stand-in for the host's Lantedor.Mapping.MapControl; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Mapping
{
    /// <summary>
    /// The mapping engine's map control.
    /// </summary>
    public partial class MapControl : Control
    {
    }
}
