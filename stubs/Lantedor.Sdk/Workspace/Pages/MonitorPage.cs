// Stand-in for the SDK's Lantedor.Sdk.Workspace.Pages.MonitorPage, the monitoring task page (the host SDK is not shipped).
namespace Lantedor.Sdk.Workspace.Pages
{
    public class MonitorPage
    {
        public bool IsMonitoring { get; set; }
    }
}
