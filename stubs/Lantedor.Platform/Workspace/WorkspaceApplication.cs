// Stand-in for the host's Lantedor.Workspace.WorkspaceApplication (the client application); the host is not shipped.
using System.Windows;

namespace Lantedor.Workspace
{
    public class WorkspaceApplication : Application
    {
        public WorkspaceParameters Parameters { get; } = new WorkspaceParameters();
    }

    /// <summary>
    /// The command-line parameters of the client application.
    /// </summary>
    public class WorkspaceParameters
    {
        public bool? ForceFullscreen { get; set; }

        public int? Monitor { get; set; }

        public string InitialWidth { get; set; }

        public string InitialHeight { get; set; }

        public int Wait { get; set; }
    }
}
