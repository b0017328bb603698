// Stand-in for the host's Lantedor.Workspace.Commands.IWorkspaceCommand; the host is not shipped.
namespace Lantedor.Workspace.Commands
{
    public interface IWorkspaceCommand
    {
    }
}
