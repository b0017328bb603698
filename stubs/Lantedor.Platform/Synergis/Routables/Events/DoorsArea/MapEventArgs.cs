// Stand-in for the host's Lantedor.Synergis.Routables.Events.DoorsArea.MapEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Events.DoorsArea
{
    /// <summary>
    /// Carries a map.
    /// </summary>
    public class MapEventArgs : EventArgs
    {
        public Guid MapId { get; set; }
    }
}
