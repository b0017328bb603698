// Stand-in for the host's Lantedor.Synergis.Windows.Data.Tasks.UserTaskHelper; the host is not shipped.
using System;
using System.Collections.Generic;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// Creates, finds, renames and deletes the saved tasks of the workspace's user.
    /// </summary>
    public class UserTaskHelper
    {
        public UserTaskHelper(IWorkspace workspace)
        {
        }

        /// <summary>
        /// Saves a new task; null when it could not be created.
        /// </summary>
        public IUserTask CreateTask(string name, Guid taskType, string context, Guid partition, bool isPrivate)
        {
            return null;
        }

        public void DeleteTask(Guid taskId)
        {
        }

        public void RenameTask(Guid taskId, string newName)
        {
        }

        /// <summary>
        /// The saved task, private or public, or null when there is none of that id.
        /// </summary>
        public IUserTask GetTask(Guid taskId)
        {
            return null;
        }

        /// <summary>
        /// The ids of the public tasks.
        /// </summary>
        public List<Guid> GetPublicTasks()
        {
            return new List<Guid>();
        }
    }
}
