// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.FeatureAvailabilityAttribute; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// Names the features (by Guid) that must be available for the marked item to be offered.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FeatureAvailabilityAttribute : Attribute
    {
        public FeatureAvailabilityAttribute(params string[] features)
        {
            Features = features;
        }

        public string[] Features { get; }
    }
}
