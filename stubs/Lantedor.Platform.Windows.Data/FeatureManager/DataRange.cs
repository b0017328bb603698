// Stand-in for the host's Lantedor.Synergis.Windows.Data.FeatureManager.DataRange; the host is not shipped.
using System.Collections.Generic;
using Lantedor;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// A range between two bounds, each with its comparison: a bound is included when its
    /// operator is Inclusive, excluded otherwise. The upper bound applies only with Inclusive or
    /// InclusiveAndExclusive, so a range made with one bound (EqualsTo above) is open above.
    /// </summary>
    public class DataRange<T>
    {
        public DataRange(T lowerValue, FieldRangeType lowerBoundOperator)
        {
            LowerValue = lowerValue;
            LowerBoundOperator = lowerBoundOperator;
        }

        public DataRange(T lowerValue, FieldRangeType lowerBoundOperator, T upperValue, FieldRangeType upperBoundOperator)
            : this(lowerValue, lowerBoundOperator)
        {
            UpperValue = upperValue;
            UpperBoundOperator = upperBoundOperator;
        }

        public T LowerValue { get; }

        public FieldRangeType LowerBoundOperator { get; }

        public T UpperValue { get; }

        public FieldRangeType UpperBoundOperator { get; }

        public bool ContainsValue(T value)
        {
            int lower = Comparer<T>.Default.Compare(value, LowerValue);
            if (lower < 0 || (lower == 0 && LowerBoundOperator != FieldRangeType.Inclusive))
            {
                return false;
            }

            int upper = Comparer<T>.Default.Compare(value, UpperValue);
            bool hasUpperBound = UpperBoundOperator == FieldRangeType.Inclusive || UpperBoundOperator == FieldRangeType.InclusiveAndExclusive;
            return !hasUpperBound || upper < 0 || (upper == 0 && UpperBoundOperator == FieldRangeType.Inclusive);
        }
    }
}
