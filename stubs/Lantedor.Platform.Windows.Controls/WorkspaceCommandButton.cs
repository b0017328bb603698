// Stand-in for the host's Lantedor.Platform.Windows.Controls.WorkspaceCommandButton; the host is not shipped.
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A button that runs a workspace command.
    /// </summary>
    public class WorkspaceCommandButton : Button
    {
        public void Initialize(IWorkspace workspace)
        {
        }

        public void Initialize(IWorkspace workspace, WorkspaceCommands command)
        {
        }
    }
}
