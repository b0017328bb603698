/*
 * Describes a camera as the managed archiver reports it: its ids, name, stream group, feed and
 * playback addresses, time zone, and online and recording status. Error definitions carry offline
 * reasons and recording problems.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using System.Collections.Generic;

namespace Lantedor.Playback.Interfaces.OmnicastMediaServices
{
    /// <summary>
    /// Numbering starts at 1, so a default RecordingStatusCode of 0 matches no named value.
    /// </summary>
    public enum RecordingStatusCode
    {
        Off = 1,
        On = 2,
        Error = 3
    }

    public interface IManagedArchiverCamera
    {
        GuidId<ManagedArchiverCameraId> CameraId { get; }
        StringId<Name> Name { get; }
        StringId<StreamGroupId> StreamGroupId { get; }
        StringId<VideoFeed> VideoFeedUrl { get; }
        StringId<VideoPlayback> VideoPlaybackUrl { get; }
        IOnlineStatus OnlineStatus { get; }
        IRecordingStatus RecordingStatus { get; }
        StringId<TimeZoneId> TimeZoneId { get; }
    }

    public interface IOnlineStatus
    {
        bool Online { get; }
        IErrorDefinition OfflineReason { get; }
    }

    public interface IRecordingStatus
    {
        RecordingStatusCode Status { get; }
        IReadOnlyCollection<IErrorDefinition> Problems { get; }
    }

    public interface IErrorDefinition
    {
        string ErrorCode { get; }
        string ErrorMessage { get; }
    }
}
