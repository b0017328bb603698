// Stand-in for the host's Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig.HealthMonitoringModules; the host is not shipped.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig
{
    public class HealthMonitoringModules
    {
        public bool EnableHealthMonitoringDashboard { get; set; }
    }
}
