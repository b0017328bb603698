// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldType; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.CustomFields
{
    public enum CustomFieldType
    {
        Text,
        DateTimeRange
    }
}
