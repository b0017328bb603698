// Stand-in for the host's Lantedor.Mapping.Layers.IEsriLayerMapTreeItem; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// An Esri layer entry of the layer tree.
    /// </summary>
    public interface IEsriLayerMapTreeItem
    {
        EsriLayerType LayerType { get; }
    }
}
