// Stand-in for the host's Lantedor.Synergis.Common.Config.Privileges.FeatureAttributes; the host is not shipped.
namespace Lantedor.Synergis.Common.Config.Privileges
{
    public class FeatureAttributes
    {
    }
}
