// Stand-in for the host's Lantedor.Mapping.Interface.MapIcon; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The icon of a KML symbol: a URI or embedded bytes, with a scale.
    /// </summary>
    public partial class MapIcon
    {
        public bool IsUri => IconUri != null;

        public string IconUri { get; set; }

        public byte[] IconEmbedded { get; set; }

        public double Scale { get; set; } = 1d;

        public bool IsInitialized()
        {
            return IsUri || IconEmbedded != null;
        }
    }
}
