// Stand-in for the host's Lantedor.FeatureManagement.FeatureFlagData; the host is not shipped.
namespace Lantedor.FeatureManagement
{
    public class FeatureFlagData
    {
        public string Key { get; set; }

        public bool Value { get; set; }
    }
}
