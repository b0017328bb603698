// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Commands.WorkspaceCommands; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    public enum WorkspaceCommands
    {
        Commit,
        Rollback,
        ToggleDigitalZoom,
        ForgiveAntipassback
    }
}
