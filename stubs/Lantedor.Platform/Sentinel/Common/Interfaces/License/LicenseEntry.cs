// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.License.LicenseEntry; the host is not shipped.
using Lantedor.Platform.Interfaces.License;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class LicenseEntry
    {
        public LicenseItem Id { get; set; }

        public bool IsEnabled { get; set; }

        public int Count { get; set; }
    }
}
