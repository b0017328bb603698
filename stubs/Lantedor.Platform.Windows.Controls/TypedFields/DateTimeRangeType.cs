// Stand-in for the host's Lantedor.Platform.Windows.Controls.TypedFields.DateTimeRangeType; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.TypedFields
{
    public enum DateTimeRangeType
    {
        Absolute,
        RelativeInPast
    }
}
