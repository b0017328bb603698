// Stand-in for the host's Lantedor.Workspace.IWorkspace; the host is not shipped.
using Lantedor.Workspace.Tasks;

namespace Lantedor.Workspace
{
    public partial interface IWorkspace
    {
        /// <summary>
        /// The components (builders, providers) the modules registered.
        /// </summary>
        IComponentManager Components { get; }

        /// <summary>
        /// The task types the modules registered.
        /// </summary>
        ITaskExtensionManager TaskExtensions { get; }
    }
}
