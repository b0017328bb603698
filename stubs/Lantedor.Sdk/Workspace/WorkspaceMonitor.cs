// Stand-in for the SDK's monitor (screen) of the workspace and the page it shows (the host SDK is not shipped).
using Lantedor.Sdk.Workspace.Pages;

namespace Lantedor.Sdk.Workspace
{
    public class WorkspaceMonitor
    {
        public WorkspaceMonitor()
        {
            ActivePage = new MonitorPage();
        }

        public object ActivePage { get; set; }
    }
}
