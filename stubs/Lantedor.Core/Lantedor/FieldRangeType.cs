// Stand-in for the base library's Lantedor.FieldRangeType; the maker's base libraries are not shipped.
namespace Lantedor
{
    /// <summary>
    /// How a field's value is compared with a filter's value or range.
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
