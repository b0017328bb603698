/*
 * Extends the sequence searcher with per-stream queries for sequences and block descriptions, and
 * with a download of the first block.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface IProviderSequenceSearcher : ISequenceSearcher
    {
        Task<ISequenceQueryResponse> QueryStreamSequences(StringId<StreamId> streamId, DateTime startTime,
            DateTime endTime, CancellationToken ct = default);

        Task<IBlockQueryResponse> QueryBlockDescriptions(StringId<StreamId> streamId, DateTime startTime,
            DateTime endTime, CancellationToken ct = default);

        /// <summary>
        /// File names come from the supplied getter, called with a start and an end time. The
        /// optional completion source, null by default, lets the caller receive the
        /// FirstBlockDownloadInfo through its task.
        /// </summary>
        Task DownloadFirstBlock(StringId<StreamId> streamId, DateTime startTime, DateTime endTime,
            FileNameGetter getFileName, TaskCompletionSource<FirstBlockDownloadInfo> firstBlockDownloadInfoTcs = null,
            CancellationToken ct = default);
    }
}
