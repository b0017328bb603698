// Stand-in for the host's Lantedor.Platform.Common.PlatformUIFeatureFlags; the host is not shipped.
namespace Lantedor.Platform.Common
{
    public static partial class PlatformUIFeatureFlags
    {
        public partial class MapFlags
        {
            public bool ReadersOnMapFlag => GetValue();
        }
    }
}
