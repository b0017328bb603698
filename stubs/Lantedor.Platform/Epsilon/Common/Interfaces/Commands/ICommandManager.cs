// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Commands.ICommandManager; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    /// <summary>
    /// The workspace commands: the workspace asks their handlers again whether they can run.
    /// </summary>
    public interface ICommandManager
    {
        void InvalidateCommand(WorkspaceCommands command, object parameter = null);
    }
}
