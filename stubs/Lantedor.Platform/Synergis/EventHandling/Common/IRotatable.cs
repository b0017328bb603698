// Stand-in for the host's Lantedor.Synergis.EventHandling.Common.IRotatable; the host is not shipped.
namespace Lantedor.Synergis.EventHandling.Common
{
    /// <summary>
    /// An item that can be rotated.
    /// </summary>
    public interface IRotatable
    {
    }
}
