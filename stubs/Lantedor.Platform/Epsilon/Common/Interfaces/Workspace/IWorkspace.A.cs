// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace (the client workspace); the host is not shipped.
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Synergis.Common.Interfaces.Components;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public partial interface IWorkspace
    {
        ICommandManager CommandManager { get; }

        IComponentManager Components { get; }
    }
}
