// Stand-in for the host's Lantedor.Workspace.Tasks.ITaskExtensionManager; the host is not shipped.
using System;

namespace Lantedor.Workspace.Tasks
{
    /// <summary>
    /// The task types registered in the workspace.
    /// </summary>
    public interface ITaskExtensionManager
    {
        /// <summary>
        /// The task type of that id, or null when none is registered.
        /// </summary>
        ITaskExtension GetChild(Guid taskType);
    }
}
