// Stand-in for the host's Lantedor.Synergis.Routables.Events.DoorsArea.MapMouseEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Events.DoorsArea
{
    /// <summary>
    /// Carries a mouse action on a map.
    /// </summary>
    public class MapMouseEventArgs : EventArgs
    {
    }
}
