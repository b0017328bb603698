// Stand-in for the host's Lantedor.Mapping.Interface.Utils.EsriLayerMapTreeItem; the host is not shipped.
namespace Lantedor.Mapping.Interface.Utils
{
    /// <summary>
    /// An Esri layer entry of the layer tree.
    /// </summary>
    public partial class EsriLayerMapTreeItem
    {
    }
}
