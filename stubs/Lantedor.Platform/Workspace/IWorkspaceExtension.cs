// Stand-in for the host's Lantedor.Workspace.IWorkspaceExtension; the host is not shipped.
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Workspace
{
    /// <summary>
    /// A component the workspace creates and initializes with itself.
    /// </summary>
    public interface IWorkspaceExtension
    {
        void Initialize(IWorkspace workspace);
    }
}
