// Stand-in for the host's Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig.SecuritySuite; the host is not shipped.
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig
{
    /// <summary>
    /// The security suite's settings in force.
    /// </summary>
    public class SecuritySuite
    {
        public static SecuritySuite Settings { get; } = new SecuritySuite();

        public HealthMonitoringModules HealthMonitoringModules { get; } = new HealthMonitoringModules();
    }
}
