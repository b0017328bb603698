// Stand-in for the host's Lantedor.Mapping.Layers.IEsriLayerMapTreeItem; the host is not shipped.
namespace Lantedor.Mapping.Layers
{
    public partial interface IEsriLayerMapTreeItem
    {
        EsriLayerType LayerType { get; }
    }
}
