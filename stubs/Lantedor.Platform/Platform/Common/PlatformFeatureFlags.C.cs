// Stand-in for the host's Lantedor.Platform.Common.PlatformFeatureFlags; the host is not shipped.
namespace Lantedor.Platform.Common
{
    public static partial class PlatformFeatureFlags
    {
        public partial class AccessRightsFlags
        {
            public static AccessRightsFlags Instance { get; } = new AccessRightsFlags();
        }
    }
}
