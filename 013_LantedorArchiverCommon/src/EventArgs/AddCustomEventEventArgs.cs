using System;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Handles request to add a custom event
    /// </summary>
    [DataContract]
    public class AddCustomEventEventArgs : System.EventArgs
    {
        /// <summary>
        /// Creates new instance of AddCustomEventEventArgs
        /// </summary>
        /// <param name="agentId"></param>
        /// <param name="eventDescription"></param>
        public AddCustomEventEventArgs(Guid agentId, string eventDescription)
        {
            AgentId = agentId;
            Description = eventDescription;
        }

        /// <summary>
        /// Get the id of Agent that is associated with the cutomEvent instance.
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// Get the description of the event.
        /// </summary>
        [DataMember]
        public string Description { get; set; }
    }
}
