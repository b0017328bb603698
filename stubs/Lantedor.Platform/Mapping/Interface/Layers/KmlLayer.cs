// Stand-in for the host's Lantedor.Mapping.Interface.Layers.KmlLayer; the host is not shipped.
namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A layer made from a KML file.
    /// </summary>
    public partial class KmlLayer
    {
    }
}
