// Stand-in for the host's Lantedor.Workspace.Tasks.TaskProvider; the host is not shipped.
using System;

namespace Lantedor.Workspace.Tasks
{
    /// <summary>
    /// The descriptions of the task types.
    /// </summary>
    public static class TaskProvider
    {
        /// <summary>
        /// The description of the task type, or null when it is unknown.
        /// </summary>
        public static TaskDescriptor GetTaskDescriptor(Guid taskType)
        {
            return null;
        }
    }
}
