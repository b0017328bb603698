// Stand-in for the host's Lantedor.Synergis.Routables.Events.DoorsArea.InvalidatedEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Events.DoorsArea
{
    /// <summary>
    /// Raised when a builder's map objects changed.
    /// </summary>
    public partial class InvalidatedEventArgs : EventArgs
    {
    }
}
