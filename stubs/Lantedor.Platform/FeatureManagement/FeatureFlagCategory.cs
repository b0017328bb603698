// Stand-in for the host's Lantedor.FeatureManagement.FeatureFlagCategory; the host is not shipped.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Lantedor.FeatureManagement
{
    /// <summary>
    /// Base of a category of feature flags. This stand-in has no flag store: a flag has the
    /// DefaultValue of its FeatureFlag attribute.
    /// </summary>
    public abstract class FeatureFlagCategory
    {
        protected bool GetValue([CallerMemberName] string flagName = null)
        {
            var flag = GetType().GetProperty(flagName)?.GetCustomAttribute<FeatureFlagAttribute>();
            return flag != null && flag.DefaultValue;
        }
    }
}
