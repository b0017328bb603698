// Stand-in for the host's command manager of the workspace (IWorkspace.CommandManager); the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    public interface ICommandManager
    {
        void InvalidateCommand(WorkspaceCommands command, object parameter = null);
    }
}
