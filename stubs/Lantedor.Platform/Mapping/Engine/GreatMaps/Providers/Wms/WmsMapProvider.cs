// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsMapProvider; the host is not shipped.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// The tile provider of a WMS server.
    /// </summary>
    public class WmsMapProvider
    {
        public string Name { get; set; }

        public WmsProviderConfiguration Configuration { get; set; }

        public ICredentials GetCredentials { get; set; }

        public IEnumerable<WmsLayerInfo> GetLayers()
        {
            return Enumerable.Empty<WmsLayerInfo>();
        }

        public Task Load()
        {
            return Task.CompletedTask;
        }
    }
}
