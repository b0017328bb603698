// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.MapTreeItemType; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces
{
    /// <summary>
    /// The kinds of entries of the layer tree.
    /// </summary>
    public enum MapTreeItemType
    {
        Map,
        Layer,
        LayerGroup,
        WmsLayerGroup,
        EsriLayer,
        LocalLayer,
        WebLayer,
        Legend,
        Image,
        Text
    }
}
