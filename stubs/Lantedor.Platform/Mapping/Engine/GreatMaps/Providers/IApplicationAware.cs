// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.IApplicationAware; the host is not shipped.
namespace Lantedor.Mapping.Engine.GreatMaps.Providers
{
    /// <summary>
    /// A map provider that knows the application it runs in.
    /// </summary>
    public partial interface IApplicationAware
    {
    }
}
