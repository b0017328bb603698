// Stand-in for the host's Lantedor.Synergis.Common.Config.IEntityTypeCollection; the host is not shipped.
namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollection
    {
    }
}
