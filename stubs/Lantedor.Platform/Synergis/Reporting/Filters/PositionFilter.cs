// Stand-in for the host's Lantedor.Synergis.Reporting.Filters.PositionFilter; the host is not shipped.
namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// The position fields a reads query filters on.
    /// </summary>
    public enum PositionFilter
    {
        Location
    }
}
