// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsLayerInfo; the host is not shipped.
namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// A layer a WMS server offers.
    /// </summary>
    public partial class WmsLayerInfo
    {
    }
}
