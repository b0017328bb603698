// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.SystemConfigData; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// A configuration document of an external system.
    /// </summary>
    public partial class SystemConfigData
    {
    }
}
