// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public partial class UiApplicationConfigurationBase
    {
    }

    public partial class MapsSection
    {
        public bool EnableIncidents { get; set; }

        /// <summary>
        /// Seconds to wait before clustered items are recalculated.
        /// </summary>
        public double ClusterInvalidateDelay { get; set; } = 15;

        public int MaxEntitiesForEventMonitoringUnderClusters { get; set; }

        public int ClusterUntilZoomLevel { get; set; }

        public double ViewAreaZoomRatio { get; set; }
    }
}
