// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.DataRange; the host is not shipped.
using Lantedor;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// A range between two bounds, each with its comparison.
    /// </summary>
    public class DataRange<T>
    {
        public DataRange(T minimum, FieldRangeType minimumType, T maximum, FieldRangeType maximumType)
        {
            Minimum = minimum;
            MinimumType = minimumType;
            Maximum = maximum;
            MaximumType = maximumType;
        }

        public T Minimum { get; }

        public FieldRangeType MinimumType { get; }

        public T Maximum { get; }

        public FieldRangeType MaximumType { get; }
    }
}
