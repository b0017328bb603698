// Stand-in for SnmpSharpNet (not served here): what UdpTarget.Request needs to know of the agent (community or USM user).
namespace SnmpSharpNet
{
    public interface IAgentParameters
    {
        SnmpVersion Version { get; }
    }
}
