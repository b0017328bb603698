// Stand-in for the host's Lantedor.Platform.Common.PlatformUIFeatureFlags (the client's feature-flag categories); the host is not shipped.
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common
{
    public static class PlatformUIFeatureFlags
    {
        public class CorrelationFlags : FeatureFlagCategory
        {
            public bool CorrelationDataSourceBookmarks => GetValue();

            public bool CorrelationDataSourceCameraEvents => GetValue();

            public bool AutomationRulesConfiguration => GetValue();

            public bool CoincidenceReport => GetValue();

            public bool CorrelationAggregationWidget => GetValue();

            public bool CorrelationDefaultTextSearch => GetValue();

            public bool CorrelationMapSearch => GetValue();

            public bool CorrelationMapTimeline => GetValue();

            public bool CorrelationQrCode => GetValue();

            public bool CorrelationReport => GetValue();

            public bool CorrelationVideoTimelineAugmentation => GetValue();

            public bool IngestEventCustomAction => GetValue();

            public bool IngestFileCustomAction => GetValue();

            public bool IngestRestCustomAction => GetValue();

            public bool IngestionAddData => GetValue();
        }

        public class MapFlags : FeatureFlagCategory
        {
            public bool MapEntitiesImport => GetValue();
            public bool ReadersOnMapFlag => GetValue();
        }
    }
}
