// Stand-in for the host's Lantedor.Platform.Interfaces.DrillDown.IDrillDown; the host is not shipped.
namespace Lantedor.Platform.Interfaces.DrillDown
{
    /// <summary>
    /// A drill-down view of an entity.
    /// </summary>
    public interface IDrillDown
    {
    }
}
