// Stand-in for the host's Lantedor.Synergis.Reporting.Filters.ReadFilter; the host is not shipped.
namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// The fields of a plate read that a reads query filters on.
    /// </summary>
    public enum ReadFilter
    {
        LicensePlate,
        ImportedTime,
        CustomFieldValue,
        Annotation,
        IsHit,
        IsProtected
    }
}
