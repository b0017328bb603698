// Stand-in for the host's custom field filter control (Lantedor.Platform.Windows.Controls.Filters); the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The filter on the custom fields of the entity types it is given; its Value is a CustomFieldCriteria.
    /// </summary>
    public class CustomFieldFilter : FilterBase
    {
    }
}
