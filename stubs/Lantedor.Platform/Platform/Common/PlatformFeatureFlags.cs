// Stand-in for the host's Lantedor.Platform.Common.PlatformFeatureFlags; the host is not shipped.
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common
{
    public static class PlatformFeatureFlags
    {
        public class AccessRightsFlags : FeatureFlagCategory
        {
            [FeatureFlag("Access rights are given per workstation.")]
            public bool WorkstationBasedAccessRightsEnabled => GetValue();
            public static AccessRightsFlags Instance { get; } = new AccessRightsFlags();
        }
    }
}
