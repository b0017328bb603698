// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.IApplicationAware; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Mapping.Engine.GreatMaps.Providers
{
    /// <summary>
    /// A map provider that knows the application it runs in.
    /// </summary>
    public interface IApplicationAware
    {
        ApplicationType ApplicationType { get; }
    }
}
