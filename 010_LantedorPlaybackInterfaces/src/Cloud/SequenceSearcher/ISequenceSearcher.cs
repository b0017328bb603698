/*
 * Base cloud search contract. It queries the sequences of a stream group within a time window, and
 * clears caches for a stream group over a window given by the same kind of arguments.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface ISequenceSearcher : ICloudService
    {
        Task<ISequenceQueryResponse> QueryStreamGroupSequences(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, bool isManagedArchiverCamera = false, CancellationToken ct = default);
        Task ClearCaches(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, CancellationToken ct = default);
    }
}
