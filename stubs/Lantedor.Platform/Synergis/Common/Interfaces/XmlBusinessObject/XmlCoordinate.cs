// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.XmlCoordinate; the host is not shipped.
using System.Globalization;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    /// <summary>
    /// A coordinate as the directory stores it (X longitude, Y latitude).
    /// </summary>
    public class XmlCoordinate
    {
        public XmlCoordinate()
        {
        }

        public XmlCoordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Latitude => Y;

        public double Longitude => X;

        /// <summary>The coordinate as text, "x;y" in the invariant culture.</summary>
        public string Serialize()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", X, Y);
        }
    }
}
