// Stand-in for the host's Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags; the host is not shipped.
using Lantedor.FeatureManagement;

namespace Lantedor.LicensePlateManagement.Common.FeatureFlags
{
    public static partial class LicensePlateManagementFeatureFlags
    {
        public class SharpBatchUpdater : FeatureFlagCategory
        {
            public static SharpBatchUpdater Instance { get; } = new SharpBatchUpdater();

            [FeatureFlag("Readings from fielded LPR units are updated in batches.")]
            public bool IsSharpBatchUpdaterEnabled => GetValue();
        }
    }
}
