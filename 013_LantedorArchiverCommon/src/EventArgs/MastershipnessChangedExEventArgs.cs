using System;
using System.Collections.Generic;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Mastershipness Changed Event arguments.
    /// </summary>
    public class MastershipnessChangedExEventArgs : System.EventArgs
    {
        /// <summary>
        /// Entity changes
        /// </summary>
        public Dictionary<Guid, EntityChange> EntitiesChanges { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MastershipnessChangedExEventArgs"/> class.
        /// </summary>
        /// <param name="changes">The changes.</param>
        public MastershipnessChangedExEventArgs(Dictionary<Guid, EntityChange> changes)
        {
            // Keyed by entity guid. The dictionary is stored as given.
            EntitiesChanges = changes;
        }

        /// <summary>
        /// Entity change mastershipness.
        /// </summary>
        public class EntityChange
        {
            /// <summary>
            /// Entity guid
            /// </summary>
            public Guid EntityGuid { get; set; }

            /// <summary>
            /// Gets or sets the current master agent.
            /// </summary>
            /// <value>
            /// The current master agent.
            /// </value>
            public Guid CurrentMasterAgent { get; set; }

            /// <summary>
            /// The agent configured as primary for the entity. It can differ from
            /// CurrentMasterAgent.
            /// </summary>
            public Guid PrimaryAgent { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is running.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is running; otherwise, <c>false</c>.
            /// </value>
            public bool EntityRunning { get; set; }
        }
    }
}
