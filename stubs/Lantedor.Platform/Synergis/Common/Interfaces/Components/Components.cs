// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Components.Components; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Components
{
    /// <summary>
    /// The kinds of components the workspace holds.
    /// </summary>
    public static class Components
    {
        public static readonly Guid WidgetBuilder = Guid.NewGuid();

        public static readonly Guid TilePropertyBuilder = Guid.NewGuid();
    }
}
