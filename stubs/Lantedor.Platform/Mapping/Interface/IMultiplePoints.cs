// Stand-in for the host's Lantedor.Mapping.Interface.IMultiplePoints; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A geometry made of several points.
    /// </summary>
    public interface IMultiplePoints
    {
        bool IsPartOfArea(LatLngRectangle area);
    }
}
