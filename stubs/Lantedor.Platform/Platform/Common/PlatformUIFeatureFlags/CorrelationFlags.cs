// Stand-in for the host's Lantedor.Platform.Common.PlatformUIFeatureFlags.CorrelationFlags; the host is not shipped.
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformUIFeatureFlags
{
    public class CorrelationFlags : FeatureFlagCategory
    {
        public bool CorrelationDataSourceBookmarks => GetValue();

        public bool CorrelationDataSourceCameraEvents => GetValue();
    }
}
