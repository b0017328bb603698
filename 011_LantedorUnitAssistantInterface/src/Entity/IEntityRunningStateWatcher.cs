using System;

namespace Lantedor.UnitAssistant.Interface.Entity
{
    /// <summary>
    /// Follows whether an entity (such as the Unit Assistant role) is running.
    /// </summary>
    public interface IEntityRunningStateWatcher
    {
        /// <summary>
        /// Gets whether the entity is running now.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Raised when IsRunning changes.
        /// </summary>
        event EventHandler RunningStateChanged;
    }
}
