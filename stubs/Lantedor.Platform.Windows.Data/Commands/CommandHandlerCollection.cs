// Stand-in for the host's Lantedor.Synergis.Windows.Data.Commands.CommandHandlerCollection; the host is not shipped.
using System;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Windows.Data.Commands
{
    /// <summary>
    /// The command handlers of a component; it evaluates and executes the commands they handle.
    /// </summary>
    public class CommandHandlerCollection
    {
        public void Add(CommandHandler handler)
        {
        }

        /// <summary>
        /// Removes the handler of that command; nothing happens when there is none.
        /// </summary>
        public void Remove(Guid commandId)
        {
        }

        public void Clear()
        {
        }

        public void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
        }

        public void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
        }
    }
}
