// Stand-in for SnmpSharpNet (not served here): the community-based (SNMP v1/v2c) agent parameters of a request.
namespace SnmpSharpNet
{
    public class AgentParameters : IAgentParameters
    {
        /// <summary>Version 1 until Version is set.</summary>
        public AgentParameters(OctetString community)
            : this(SnmpVersion.Ver1, community)
        {
        }

        public AgentParameters(SnmpVersion version, OctetString community)
        {
            Version = version;
            Community = community;
        }

        public SnmpVersion Version { get; set; }

        internal OctetString Community { get; private set; }
    }
}
