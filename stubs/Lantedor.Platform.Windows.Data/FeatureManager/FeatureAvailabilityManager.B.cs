// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager; the host is not shipped.
namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    public partial class FeatureAvailabilityManager
    {
        /// <summary>
        /// Whether every feature of the ids is available.
        /// </summary>
        public bool IsAvailable(params string[] featureGuids)
        {
            return false;
        }
    }
}
