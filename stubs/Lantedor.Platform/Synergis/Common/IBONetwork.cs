// Stand-in for the host's Lantedor.Synergis.Common.IBONetwork; the host is not shipped.
namespace Lantedor.Synergis.Common
{
    public interface IBONetwork
    {
    }
}
