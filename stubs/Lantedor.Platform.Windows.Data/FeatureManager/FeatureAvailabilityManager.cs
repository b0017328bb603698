// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Workspace.Interfaces;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// The features known to the client, by feature id.
    /// </summary>
    public partial class FeatureAvailabilityManager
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
    }
}
