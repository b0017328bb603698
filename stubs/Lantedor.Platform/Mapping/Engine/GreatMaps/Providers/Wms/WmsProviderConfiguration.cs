// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration; the host is not shipped.
namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// The configuration of a WMS map server.
    /// </summary>
    public partial class WmsProviderConfiguration
    {
    }
}
