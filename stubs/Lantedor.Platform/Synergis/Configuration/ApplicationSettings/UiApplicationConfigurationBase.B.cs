// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public partial class UiApplicationConfigurationBase
    {
        public MapsSection Maps { get; } = new MapsSection();
    }

    /// <summary>
    /// The map settings of a client application.
    /// </summary>
    public partial class MapsSection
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
    }
}
