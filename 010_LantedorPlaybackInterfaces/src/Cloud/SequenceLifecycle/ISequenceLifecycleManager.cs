/*
 * Defines the outcome codes of playback actions and a cloud service contract that deletes,
 * rehydrates or archives recorded sequences.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceLifecycle
{
    /// <summary>
    /// Success is 0, so a default-valued code reads as Success.
    /// </summary>
    public enum PlaybackActionErrorCode
    {
        Success = 0,
        PartialSuccess = 1,
        AlreadyPending = 2,
        Error = 3,
        PrivilegeDenied = 4,
        CameraNotFound = 5,
        CameraNotInRole = 6,
        Timeout = 7,
    };
    
    public interface ISequenceLifecycleManager : ICloudService
    {
        Task DeleteAll(StringId<StreamGroupId> streamGroupId, CancellationToken ct = default);
        /// <summary>
        /// Rehydrate works on a whole stream group over a start-to-end window.
        /// </summary>
        Task<ISequenceRehydrationResponse> Rehydrate(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, CancellationToken ct = default);
        /// <summary>
        /// Unlike the other two methods, this one takes individual stream ids rather than a whole
        /// stream group. It returns the same response type as Rehydrate.
        /// </summary>
        Task<ISequenceRehydrationResponse> MoveToArchive(IReadOnlyCollection<StringId<CloudArchives.StreamId>> streamIds, DateTime startTime, DateTime endTime, CancellationToken ct = default);
    }

    /// <summary>
    /// Shared result of Rehydrate and MoveToArchive, so a caller reads a single error code from
    /// either one.
    /// </summary>
    public interface ISequenceRehydrationResponse
    {
        PlaybackActionErrorCode ErrorCode { get; }
    }
}
