// Stand-in for the host's Lantedor.Platform.Windows.Controls.Maps.RegionEventArgs; the host is not shipped.
using System;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Carries a region of a map.
    /// </summary>
    public class RegionEventArgs : EventArgs
    {
        /// <summary>The id of the region on the map.</summary>
        public Guid Id { get; set; }

        /// <summary>The region's shape as the map holds it.</summary>
        public IPolygon Region { get; set; }
    }
}
