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

        public static readonly Guid TilePropertyBuilder = new Guid("5A0F3F52-2B7E-4D8B-9C31-6E2F0D7A4B11");

        public static readonly Guid MapLayerBuilder = new Guid("6018924D-7F05-4A27-A129-C6170CEA1902");
    }
}
