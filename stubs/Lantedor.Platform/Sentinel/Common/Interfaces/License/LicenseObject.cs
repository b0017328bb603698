// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.License.LicenseObject; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.License;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    /// <summary>
    /// The license file itself: its segments and their entries.
    /// </summary>
    public class LicenseObject
    {
        public List<LicenseSegment> Segments { get; } = new List<LicenseSegment>();

        /// <summary>
        /// The licensed count of the item in the first segment; 0 when the license has no entry for it.
        /// </summary>
        public int GetCount(LicenseItem item)
        {
            var entry = GetEntry<LicenseEntry>(item);
            return entry != null && entry.IsEnabled ? entry.Count : 0;
        }

        /// <summary>
        /// The first segment's entry for the item, or null.
        /// </summary>
        public T GetEntry<T>(LicenseItem item) where T : LicenseEntry
        {
            foreach (var segment in Segments)
            {
                foreach (var entry in segment.Entries)
                {
                    if (entry is T typed && Equals(entry.Id, item))
                    {
                        return typed;
                    }
                }

                break;
            }

            return null;
        }
    }
}
