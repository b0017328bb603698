/*
 * Describes a rehydration for one camera over a time window, with settable timing, message and
 * state, and declares the enumeration of rehydration states.
 */
using System;
using System.Net.Security;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Services
{
    public interface IRehydration
    {
        GuidId<CameraId> CameraId { get; }
        DateTime StartTime { get; }
        DateTime EndTime { get; }
        /// <summary>
        /// The camera id and the window are read-only; the timing fields, message and state can be
        /// set after creation.
        /// </summary>
        DateTime ExpectedBefore { get; set; }
        DateTime RequestTime { get; set; }
        DateTime RehydrationStarted { get; set; }
        string Message { get; set; }
        RehydrationState State { get; set; }
    }

    public enum RehydrationState
    {
        /// <summary>
        /// Undefined comes first, so it is the value of a default RehydrationState.
        /// </summary>
        Undefined,
        Requested,
        InProgress,
        Error,
        ShouldRetry,
        Success
    }
}
