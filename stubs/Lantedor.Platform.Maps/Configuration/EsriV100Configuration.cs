// Stand-in for the map module's own Lantedor.Platform.Maps.Configuration.EsriV100Configuration, which was not shipped with the part.
using System.Collections.Generic;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Maps.Configuration
{
    /// <summary>
    /// The configuration of an Esri 100 map server.
    /// </summary>
    public class EsriV100Configuration
    {
        public EsriV100Configuration(List<IEsriConfigurer> configurers)
        {
            Configurers = configurers;
        }

        /// <summary>One configurer per map server.</summary>
        public List<IEsriConfigurer> Configurers { get; }
    }
}
