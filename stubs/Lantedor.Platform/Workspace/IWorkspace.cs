// Stand-in for the host's Lantedor.Workspace.IWorkspace; the host is not shipped.
namespace Lantedor.Workspace
{
    /// <summary>
    /// The client workspace as the workspace's own components see it.
    /// </summary>
    public partial interface IWorkspace : Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace
    {
    }
}
