// Stand-in for the host's Lantedor.Platform.Diagnostics.PlateReportMode; the host is not shipped.
namespace Lantedor.Platform.Diagnostics
{
    /// <summary>
    /// Which report a drill-down from a plate opens.
    /// </summary>
    public enum PlateReportMode : byte
    {
        LprReads
    }
}
