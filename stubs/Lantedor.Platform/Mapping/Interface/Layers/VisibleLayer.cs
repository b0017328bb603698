// Stand-in for the host's Lantedor.Mapping.Interface.Layers.VisibleLayer; the host is not shipped.
namespace Lantedor.Mapping.Interface.Layers
{
    /// <summary>
    /// A visible sub-layer of a custom map layer.
    /// </summary>
    public partial class VisibleLayer
    {
    }
}
