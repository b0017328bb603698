// Stand-in for the host's Lantedor.Mapping.Layers.MapLayerManager; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The layer manager of a map control.
    /// </summary>
    public partial class MapLayerManager : LayerManager
    {
    }
}
