// Stand-in for the host's Lantedor.Mapping.Interface.Layers.KmlLayer; the host is not shipped.
using Lantedor.Mapping.Controls;

namespace Lantedor.Mapping.Interface.Layers
{
    public partial class KmlLayer : MapVisualsLayer
    {
    }
}
