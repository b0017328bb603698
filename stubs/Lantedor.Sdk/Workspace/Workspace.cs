// Stand-in for the SDK's Lantedor.Sdk.Workspace.Workspace, the client application a plug-in runs in (the host SDK is not shipped).
namespace Lantedor.Sdk.Workspace
{
    public class Workspace
    {
        public Workspace()
        {
            Sdk = new Engine();
            DefaultMonitor = new WorkspaceMonitor();
        }

        public Engine Sdk { get; private set; }

        public WorkspaceMonitor DefaultMonitor { get; private set; }
    }
}
