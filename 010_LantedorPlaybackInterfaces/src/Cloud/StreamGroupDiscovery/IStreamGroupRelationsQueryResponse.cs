/*
 * Result of a stream group relations query: the descriptions of the related streams.
 */
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{
    public interface IStreamGroupRelationsQueryResponse
    {
        IReadOnlyCollection<IStreamInfo> Streams { get; }
    }
}
