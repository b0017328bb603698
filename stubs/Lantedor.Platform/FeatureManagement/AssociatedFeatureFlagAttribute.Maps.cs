// Stand-in for the host's Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute; the host is not shipped.
namespace Lantedor.FeatureManagement
{
    public sealed partial class AssociatedFeatureFlagAttribute
    {
        public AssociatedFeatureFlagAttribute()
        {
        }
    }
}
