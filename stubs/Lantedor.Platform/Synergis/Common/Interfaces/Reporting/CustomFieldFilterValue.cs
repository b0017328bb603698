// Stand-in for the host's custom field filter value of Lantedor.Synergis.Common.Interfaces.Reporting; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    /// <summary>
    /// A custom field and the value a report filters it on.
    /// </summary>
    public class CustomFieldFilterValue
    {
    }
}
