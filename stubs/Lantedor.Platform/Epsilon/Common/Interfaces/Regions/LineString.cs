// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Regions.LineString; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Regions
{
    /// <summary>
    /// A line of points.
    /// </summary>
    public class LineString
    {
    }
}
