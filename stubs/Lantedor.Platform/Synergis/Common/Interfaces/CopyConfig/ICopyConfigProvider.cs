// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.CopyConfig.ICopyConfigProvider; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.CopyConfig
{
    /// <summary>
    /// Copies the configuration of an entity to others of its type.
    /// </summary>
    public interface ICopyConfigProvider
    {
    }
}
