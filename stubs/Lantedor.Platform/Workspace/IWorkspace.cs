// Stand-in for the host's Lantedor.Workspace.IWorkspace; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Workspace
{
    /// <summary>
    /// The client workspace as the workspace's own components see it.
    /// </summary>
    public interface IWorkspace : Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace
    {
        /// <summary>
        /// The components (builders, providers) the modules registered.
        /// </summary>
        IComponentManager Components { get; }

        /// <summary>
        /// The task types the modules registered.
        /// </summary>
        ITaskExtensionManager TaskExtensions { get; }

        new IEnumerable<IMonitor> Monitors { get; }
    }
}
