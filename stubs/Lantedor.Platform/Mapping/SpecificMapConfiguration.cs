// Stand-in for the host's Lantedor.Mapping.SpecificMapConfiguration; the host is not shipped.
namespace Lantedor.Mapping
{
    /// <summary>
    /// The configuration of a specific (custom server) map.
    /// </summary>
    public partial class SpecificMapConfiguration : ISpecificMapConfiguration
    {
    }
}
