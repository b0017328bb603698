// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.XmlCoordinate; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public partial class XmlCoordinate
    {
        public double Latitude => Y;

        public double Longitude => X;
    }
}
