// Stand-in for the host's Lantedor.Platform.Windows.Controls.Dashboard.Configuration.DashboardConfiguration; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Dashboard.Configuration
{
    /// <summary>
    /// The dashboard section of the program's configuration file.
    /// </summary>
    public class DashboardConfiguration
    {
        /// <summary>
        /// Whether refresh intervals may be given in seconds.
        /// </summary>
        public bool EnableSecondsRefreshInterval { get; set; }
    }
}
