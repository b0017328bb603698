// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsMapProvider; the host is not shipped.
namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// The tile provider of a WMS server.
    /// </summary>
    public partial class WmsMapProvider
    {
    }
}
