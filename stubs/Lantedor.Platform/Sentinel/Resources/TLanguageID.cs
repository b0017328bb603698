// Stand-in for the host's Lantedor.Sentinel.Resources.TLanguageID; the host is not shipped.
namespace Lantedor.Sentinel.Resources
{
    /// <summary>
    /// Named keys of the language tables.
    /// </summary>
    public enum TLanguageID
    {
        DashboardAutoRefreshText
    }
}
