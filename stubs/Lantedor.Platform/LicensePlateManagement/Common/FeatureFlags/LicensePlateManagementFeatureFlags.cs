// Stand-in for the host's Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags; the host is not shipped.
using Lantedor.FeatureManagement;

namespace Lantedor.LicensePlateManagement.Common.FeatureFlags
{
    public static class LicensePlateManagementFeatureFlags
    {
        public class SharpBatchUpdater : FeatureFlagCategory
        {
            public static SharpBatchUpdater Instance { get; } = new SharpBatchUpdater();

            [FeatureFlag("Readings from fielded LPR units are updated in batches.")]
            public bool IsSharpBatchUpdaterEnabled => GetValue();
        }

        /// <summary>
        /// Annotation fields promoted as search filters in the reads reports (off here).
        /// </summary>
        public static class EnhancedSharpAnalyticsInReports
        {
            public static bool EnhancedSharpAnalyticsInReportsEnabled { get; set; }
        }

        /// <summary>
        /// Enhanced (nested criteria) search in the reports (off here).
        /// </summary>
        public static class EnhancedSearchReports
        {
            public static bool IsEnhancedSearchReportsEnabled { get; set; }
        }
    }
}
