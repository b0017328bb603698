// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.Polygon; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    /// <summary>
    /// A named region (zone, lot) on the map.
    /// </summary>
    public class Polygon
    {
        public Guid UniqueId { get; set; }

        public string Name { get; set; }

        public Polygon Clone() => (Polygon)MemberwiseClone();

        /// <summary>
        /// Gives the polygon with its points in the orientation queries expect; this stand-in keeps no points.
        /// </summary>
        public Polygon EnsureCurveOrientation() => this;
    }
}
