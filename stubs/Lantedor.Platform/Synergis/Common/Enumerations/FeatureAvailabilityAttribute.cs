// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.FeatureAvailabilityAttribute; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// The features (by id) a class needs; the class is offered only when one of them is available.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class FeatureAvailabilityAttribute : Attribute
    {
        public FeatureAvailabilityAttribute(params string[] features)
        {
            Features = features;
        }

        public string[] Features { get; }
    }
}
