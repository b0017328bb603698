// Stand-in for the host's Lantedor.Synergis.Windows.Data.Commands.CommandHandler; the host is not shipped.
using System;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Windows.Data.Commands
{
    /// <summary>
    /// Handles one command through two delegates.
    /// </summary>
    public class CommandHandler
    {
        public CommandHandler(Guid commandId, Action<IWorkspaceCommand, EvaluateCommandEventArgs> evaluateCommand, Action<IWorkspaceCommand, ExecuteCommandEventArgs> executeCommand)
        {
            CommandId = commandId;
        }

        public Guid CommandId { get; }
    }
}
