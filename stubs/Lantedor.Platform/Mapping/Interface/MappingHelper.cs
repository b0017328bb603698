// Stand-in for the host's Lantedor.Mapping.Interface.MappingHelper; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// Helpers about the mapping engines.
    /// </summary>
    public partial class MappingHelper
    {
    }
}
