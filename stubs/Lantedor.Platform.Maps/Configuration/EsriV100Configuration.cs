// Stand-in for the map module's own Lantedor.Platform.Maps.Configuration.EsriV100Configuration, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Configuration
{
    /// <summary>
    /// The configuration of an Esri 100 map server.
    /// </summary>
    public partial class EsriV100Configuration
    {
    }
}
