// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// The configuration of a WMS map server.
    /// </summary>
    public class WmsProviderConfiguration
    {
        public bool IsConfigurationLoaded { get; set; }

        public void SetLayersVisibility(IEnumerable<string> layerNames, bool isVisible)
        {
        }
    }
}
