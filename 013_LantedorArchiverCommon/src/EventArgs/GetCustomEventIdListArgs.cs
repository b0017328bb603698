using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Summary description for GetCustomEventIdListArgs.
    /// </summary>
    [DataContract]
    public class GetCustomEventIdListArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCustomEventIdListArgs" /> class.
        /// </summary>
        /// <param name="agentId">The agent id.</param>
        /// <param name="eventDescriptionListFormattedStr">The event description list.</param>
        public GetCustomEventIdListArgs(Guid agentId, string eventDescriptionListFormattedStr)
        {
            AgentId = agentId;
            // The input is a comma-separated list, with literal commas escaped as %2C. Splitting
            // comes first and unescaping second, so escaped commas stay inside one description. An
            // empty string gives a list with one empty entry, and a null string throws.
            string[] splitEvents = eventDescriptionListFormattedStr.Split(',');
            EventDescriptionList = new List<string>();

            foreach (string s in splitEvents)
                EventDescriptionList.Add(s.Replace("%2C", ","));
        }

        /// <summary>
        /// Gets or sets the agent id.
        /// </summary>
        /// <value>The agent id.</value>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// Gets the event description list.
        /// </summary>
        /// <value>The event description list.</value>
        [DataMember]
        public List<string> EventDescriptionList { get; private set; }
    }
}
