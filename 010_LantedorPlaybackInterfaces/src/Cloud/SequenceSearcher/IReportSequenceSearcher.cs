/*
 * Extends the sequence searcher with stream group history queries: one with no time bounds, and
 * one bounded by a start and an end time.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface IReportSequenceSearcher : ISequenceSearcher
    {
        /// <summary>
        /// Both overloads default isManagedArchiverCamera to false, which matches the base query
        /// method.
        /// </summary>
        Task<ISequenceQueryResponse> QueryStreamGroupHistory(StringId<StreamGroupId> streamGroupId, bool isManagedArchiverCamera = false, CancellationToken ct = default);
        Task<ISequenceQueryResponse> QueryStreamGroupHistory(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, bool isManagedArchiverCamera = false, CancellationToken ct = default);
    }
}
