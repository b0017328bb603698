// Stand-in for the host's Lantedor.Platform.Correlation.FieldType; the host is not shipped.
namespace Lantedor.Platform.Correlation
{
    public enum FieldType
    {
        STRING,
        Text,
        ID,
        Kpi,
        Snapshot
    }
}
