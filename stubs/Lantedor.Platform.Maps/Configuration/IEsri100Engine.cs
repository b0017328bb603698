// Stand-in for the map module's own Lantedor.Platform.Maps.Configuration.IEsri100Engine, which was not shipped with the part.
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Maps.Configuration
{
    /// <summary>
    /// A mapping engine built on the Esri runtime 100, configured with its map servers.
    /// </summary>
    public interface IEsri100Engine : IEsriEngine
    {
        void Configure(EsriV100Configuration configuration);
    }
}
