// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.FeatureManagement;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace.Interfaces;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// The features known to the client, by feature id.
    /// </summary>
    public class FeatureAvailabilityManager
    {
        readonly Dictionary<Guid, FeatureItem> m_features = new Dictionary<Guid, FeatureItem>();

        public static FeatureAvailabilityManager Instance { get; } = new FeatureAvailabilityManager();

        /// <summary>
        /// True when the client runs against Security Center Compact (the web application).
        /// </summary>
        public static bool IsSecurityCenterCompact { get; set; }

        /// <summary>
        /// The feature registered under the id, or null when it is unknown.
        /// </summary>
        public FeatureItem GetFeature(string featureGuid)
        {
            FeatureItem item;
            return m_features.TryGetValue(new Guid(featureGuid), out item) ? item : null;
        }

        public void SetFeature(string featureGuid, FeatureItem item)
        {
            m_features[new Guid(featureGuid)] = item;
        }

        /// <summary>
        /// Whether every feature of the ids is available.
        /// </summary>
        public bool IsAvailable(params string[] featureGuids)
        {
            return false;
        }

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

        /// <summary>
        /// True when the features that entities of this type need are available (every type here).
        /// </summary>
        public bool IsAvailable(EntityType entityType) => true;
    }
}
