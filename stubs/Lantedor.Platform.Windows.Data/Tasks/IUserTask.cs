// Stand-in for the host's Lantedor.Synergis.Windows.Data.Tasks.IUserTask; the host is not shipped.
using System;

namespace Lantedor.Synergis.Windows.Data.Tasks
{
    /// <summary>
    /// A saved task: its type and the page it stores.
    /// </summary>
    public interface IUserTask
    {
        Guid Guid { get; }

        string Name { get; }

        Guid TaskType { get; }

        Guid TaskSubType { get; }

        /// <summary>
        /// The stored page.
        /// </summary>
        string Context { get; }
    }
}
