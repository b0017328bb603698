// Stand-in for the host's Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags; the host is not shipped.
namespace Lantedor.LicensePlateManagement.Common.FeatureFlags
{
    public static partial class LicensePlateManagementFeatureFlags
    {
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
