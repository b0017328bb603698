// Stand-in for the host's Lantedor.Mapping.Layers.IMapLayerBuilder; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// Builds the layers of a map.
    /// </summary>
    public partial interface IMapLayerBuilder
    {
    }
}
