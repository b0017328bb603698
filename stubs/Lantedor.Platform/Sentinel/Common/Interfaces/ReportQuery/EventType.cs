// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.EventType; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public enum EventType
    {
        Unknown,
        Motion,
        LensRefocusOk,
        Operator,
        VideoStream_Motion,
        VideoStream_BadVideo,
        VideoStream_LongLive,
        VideoStream_LongArchive,
        VideoStream_LongInfoWanted,
        VideoStream_LongVideo,
        VideoStream_MediaEvent,
        VideoStream_LongPtz,
        VideoStream_LongThumbnail,
        VideoStream_LongSignal,
        VideoStream_LiveProcessing,
        VideoStream_ArchiveProcessing,
        VideoStream_LensRefocusOk,
        VideoStream_LensRefocusNok,
        VideoStream_LongAudio,
        VideoStream_MaximumDurationWithoutMotionExceeded,
        VideoStream_MaximumDurationWithoutMotionRestored,
        VideoStream_PrivacyProtection_Live,
        VideoStream_PrivacyProtection_Archive,
        VideoStream_AudioAlarmStarted,
        VideoStream_AudioAlarmEnded,
        VideoStream_PtzStarted,
        VideoStream_PtzStopped,
        VideoStream_Connected,
        VideoStream_Disconnected,
        ThreatLevelChanged,
        ThreatLevelChangedRequested
    }
}
