// Stand-in for the host's entity filter control (Lantedor.Platform.Windows.Controls.Filters); the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The filter that picks entities in an entity browser; its Value is an EntityCriteria.
    /// </summary>
    public class EntityFilter : FilterBase
    {
    }
}
