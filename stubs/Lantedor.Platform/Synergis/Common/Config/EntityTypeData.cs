// Stand-in for the host's Lantedor.Synergis.Common.Config.EntityTypeData; the host is not shipped.
namespace Lantedor.Synergis.Common.Config
{
    public class EntityTypeData
    {
    }
}
