// Stand-in for the host's Lantedor.Platform.Windows.Controls.WorkspaceCommandButton; the host is not shipped.
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    public partial class WorkspaceCommandButton
    {
        public void Initialize(IWorkspace workspace, WorkspaceCommands command)
        {
        }
    }
}
