// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Components.Components; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Components
{
    public static partial class Components
    {
        public static readonly Guid MapLayerBuilder = new Guid("6018924D-7F05-4A27-A129-C6170CEA1902");
    }
}
