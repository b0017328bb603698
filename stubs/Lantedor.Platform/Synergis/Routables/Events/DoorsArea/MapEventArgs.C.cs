// Stand-in for the host's Lantedor.Synergis.Routables.Events.DoorsArea.MapEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Events.DoorsArea
{
    public partial class MapEventArgs
    {
        public Guid MapId { get; set; }
    }
}
