// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The settings of a client application with a user interface.
    /// </summary>
    public class UiApplicationConfigurationBase : ApplicationConfigurationBase
    {
        public PresentationSettings Presentation { get; } = new PresentationSettings();

        public AnimationsSettings Animations { get; } = new AnimationsSettings();

        public SecuritySection Security { get; } = new SecuritySection();

        public PtzSection Ptz { get; } = new PtzSection();

        public MapsSection Maps { get; } = new MapsSection();
    }

    public class SecuritySection
    {
        public bool EnableUsernamesHistory { get; set; }

        public bool EnableServersHistory { get; set; }
    }

    public class PtzSection
    {
        public bool AllowOfflineMode { get; set; }
    }

    /// <summary>
    /// The map settings of a client application.
    /// </summary>
    public class MapsSection
    {
        public string CacheFolder { get; set; }

        public int LocalZoomLevel { get; set; }

        public int MaximumImageSizeInPixel { get; set; }

        public bool EnableArcgisTokenAuthentication { get; set; }

        /// <summary>"scale=size;scale=size[;hideScale]", or null.</summary>
        public string AutoScaleEntities { get; set; }

        public bool EnableClustering { get; set; }

        public int ClusterDensity { get; set; }

        public int ClusterMinObjectCount { get; set; }

        public double ClusterViewDistanceGeoLimit { get; set; }

        public bool EnableHighAccuracyClustering { get; set; }

        public int MaxImportFileSizeKb { get; set; }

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
