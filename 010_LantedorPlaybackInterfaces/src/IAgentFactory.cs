/*
 * Disposable contract that creates playback agents from an AgentConfiguration, unsubscribes an
 * agent, destroys an agent by server id, and raises OnAgentLost.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface IAgentFactory : IDisposable
    {
        Task<IPlaybackAgent> CreateAgent(AgentConfiguration configuration, CancellationToken ct);
        void UnsubscribeAgent(IPlaybackAgent agent);
        Task DestroyAgent(GuidId<ServerId> serverId, CancellationToken ct = default);
        event EventHandler OnAgentLost;
    }
}
