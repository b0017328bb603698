// Stand-in for the host's Lantedor.FieldRangeType; the host is not shipped.
namespace Lantedor
{
    /// <summary>
    /// How a bound of a range compares.
    /// </summary>
    public enum FieldRangeType
    {
        EqualsTo,
        Inclusive,
        InclusiveAndExclusive,
        Contains,
        IsInTimeRangeFieldRange
    }
}
