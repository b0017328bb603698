/*
 * One page of stream group changes: the ids added and removed, the token for the next page, and
 * whether synchronization is complete.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{
    public interface IStreamGroupsQueryResponse
    {
        IReadOnlyCollection<StringId<StreamGroupId>> Added { get; }
        IReadOnlyCollection<StringId<StreamGroupId>> Removed { get; }
        IStreamGroupUpdatePagingToken NextPagingToken { get; }
        bool IsSyncComplete { get; }
    }
    
}
