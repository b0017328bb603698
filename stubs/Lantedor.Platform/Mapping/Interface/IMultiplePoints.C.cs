// Stand-in for the host's Lantedor.Mapping.Interface.IMultiplePoints; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    public partial interface IMultiplePoints
    {
        bool IsPartOfArea(LatLngRectangle area);
    }
}
