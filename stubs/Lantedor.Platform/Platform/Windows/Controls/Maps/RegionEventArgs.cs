// Stand-in for the host's Lantedor.Platform.Windows.Controls.Maps.RegionEventArgs; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Carries a region of a map.
    /// </summary>
    public partial class RegionEventArgs : EventArgs
    {
    }
}
