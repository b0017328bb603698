// Stand-in for the host's Lantedor.FeatureManagement.IFeatureFlagManager; the host is not shipped.
namespace Lantedor.FeatureManagement
{
    public interface IFeatureFlagManager
    {
        /// <summary>
        /// Returns the category with the flags in force.
        /// </summary>
        T GetCategory<T>() where T : FeatureFlagCategory, new();

        /// <summary>
        /// The flag by its full key; throws InvalidOperationException when the flags are not loaded.
        /// </summary>
        FeatureFlagData GetFeatureFlagData(string flagKey);
    }
}
