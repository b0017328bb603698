// Stand-in for the host's Lantedor.Mapping.Layers.LayerManager; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The layers of a map and the views they hold.
    /// </summary>
    public class LayerManager
    {
    }
}
