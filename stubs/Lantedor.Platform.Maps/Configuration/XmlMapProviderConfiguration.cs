// Stand-in for the map module's own Lantedor.Platform.Maps.Configuration.XmlMapProviderConfiguration, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Configuration
{
    /// <summary>
    /// The configuration of a map provider.
    /// </summary>
    public class XmlMapProviderConfiguration
    {
    }
}
