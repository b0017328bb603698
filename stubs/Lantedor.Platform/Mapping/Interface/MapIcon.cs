// Stand-in for the host's Lantedor.Mapping.Interface.MapIcon; the host is not shipped.
using System;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The icon of a KML symbol: a URI or embedded bytes, with a scale.
    /// </summary>
    public class MapIcon
    {
        public bool IsUri => IconUri != null;

        public string IconUri { get; set; }

        public byte[] IconEmbedded { get; set; }

        public double Scale { get; set; } = 1d;

        public bool IsInitialized()
        {
            return IsUri || IconEmbedded != null;
        }

        /// <summary>The horizontal point of the icon placed on the location, in HotSpotXUnits.</summary>
        public double HotSpotX { get; set; }

        public HotSpotUnits HotSpotXUnits { get; set; }

        /// <summary>The vertical point of the icon placed on the location (from the bottom), in HotSpotYUnits.</summary>
        public double HotSpotY { get; set; }

        public HotSpotUnits HotSpotYUnits { get; set; }
    }
}
