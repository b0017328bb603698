// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.License.LicenseSegment; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class LicenseSegment
    {
        public List<LicenseEntry> Entries { get; } = new List<LicenseEntry>();
    }
}
