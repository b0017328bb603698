// Stand-in for the host's Lantedor.Mapping.Interface.MapIcon; the host is not shipped.
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Mapping.Interface
{
    public partial class MapIcon
    {
        /// <summary>The horizontal point of the icon placed on the location, in HotSpotXUnits.</summary>
        public double HotSpotX { get; set; }

        public HotSpotUnits HotSpotXUnits { get; set; }

        /// <summary>The vertical point of the icon placed on the location (from the bottom), in HotSpotYUnits.</summary>
        public double HotSpotY { get; set; }

        public HotSpotUnits HotSpotYUnits { get; set; }
    }
}
