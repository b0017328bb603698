// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapManagement; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The configuration of the map manager role.
    /// </summary>
    public partial class XmlMapManagement
    {
    }
}
