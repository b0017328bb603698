// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.MapStatusXml; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The status of a map as the map manager reports it.
    /// </summary>
    public class MapStatusXml
    {
    }
}
