// Stand-in for the host's Lantedor.Platform.Windows.Controls.Logon.LogonControl; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// The logon form of the workspace.
    /// </summary>
    public class LogonControl : LogonControlBase
    {
    }
}
