// Stand-in for the host's Lantedor.Mapping.ISpecificMapConfiguration; the host is not shipped.
namespace Lantedor.Mapping
{
    /// <summary>
    /// The configuration of a specific (custom server) map and its layers.
    /// </summary>
    public partial interface ISpecificMapConfiguration
    {
    }
}
