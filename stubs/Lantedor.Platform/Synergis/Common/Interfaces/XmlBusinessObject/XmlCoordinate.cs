// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.XmlCoordinate; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    /// <summary>
    /// A coordinate as the directory stores it (X longitude, Y latitude).
    /// </summary>
    public partial class XmlCoordinate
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
    }
}
