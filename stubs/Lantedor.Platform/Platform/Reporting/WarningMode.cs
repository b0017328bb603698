// Stand-in for the host's Lantedor.Platform.Reporting.WarningMode; the host is not shipped.
namespace Lantedor.Platform.Reporting
{
    /// <summary>
    /// Whether a filter warns when its criteria may return too many results.
    /// </summary>
    public enum WarningMode
    {
        DontWarn
    }
}
