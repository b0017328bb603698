// Stand-in for the map module's own Lantedor.Platform.Maps.Layers.DefaultMapLayers, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Layers
{
    /// <summary>
    /// The ids of the layers every map has.
    /// </summary>
    public static class DefaultMapLayers
    {
        public static readonly Guid DefaultId = new Guid("0B9E4D5C-6C9A-4E0E-9C6B-3A1F2D7E8A10");

        public static readonly Guid FovId = new Guid("5A7C3E21-9F4B-4D68-8E2A-6B1C0D9F3E42");
    }
}
