// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager; the host is not shipped.
using System;
using Lantedor.FeatureManagement;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace.Interfaces;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    public partial class FeatureAvailabilityManager
    {
        /// <summary>
        /// A feature the manager does not know counts as available.
        /// </summary>
        public bool IsAvailable(Guid featureGuid)
        {
            FeatureItem item;
            return !m_features.TryGetValue(featureGuid, out item) || item.IsAvailable;
        }

        public bool IsAvailable(string featureGuid)
        {
            return IsAvailable(new Guid(featureGuid));
        }

        public bool IsAvailable(ActionType actionType)
        {
            return true;
        }

        public void ChangeAvailability(Guid featureGuid, bool isAvailable)
        {
            m_features[featureGuid] = new FeatureItem { IsAvailable = isAvailable };
        }

        public bool IsFeatureFlagEnabled(AssociatedFeatureFlagAttribute flag)
        {
            return true;
        }
    }
}
