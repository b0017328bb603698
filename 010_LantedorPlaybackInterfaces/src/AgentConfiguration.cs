/*
 * Bundles the role, agent and server ids that IAgentFactory.CreateAgent receives to build a
 * playback agent, serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace Lantedor.Playback.Interfaces
{
    [DataContract]
    public class AgentConfiguration
    {
        [DataMember]
        public GuidId<RoleId> RoleId { get; set; }
        
        [DataMember]
        public GuidId<AgentId> AgentId { get; set; }
        
        [DataMember]
        public GuidId<ServerId> ServerId { get; set; }

        public AgentConfiguration(GuidId<RoleId> roleId, GuidId<AgentId> agentId, GuidId<ServerId> serverId)
        {
            RoleId = roleId;
            AgentId = agentId;
            ServerId = serverId;
        }

        /// <summary>
        /// Builds a multi-line description joined by CRLF; each id prints through its own ToString
        /// as its tag type name, a colon, then the value.
        /// </summary>
        public override string ToString()
        {
            return nameof(AgentConfiguration) +
                   $"\r\n{nameof(AgentId)}: {AgentId}" +
                   $"\r\n{nameof(ServerId)}: {ServerId}" +
                   $"\r\n{nameof(RoleId)}: {RoleId}";
        }
    }
}
