// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    public partial class FeatureAvailabilityManager
    {
        /// <summary>
        /// True when the features that entities of this type need are available (every type here).
        /// </summary>
        public bool IsAvailable(EntityType entityType) => true;
    }
}
