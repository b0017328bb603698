// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapServer; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// A map server of the map manager.
    /// </summary>
    public partial class XmlMapServer
    {
    }
}
