namespace Lantedor.Playback.Interfaces.CloudArchives
{
    // Tag types of the cloud archive ids (GuidId<T>, StringId<T>): never created, they only keep
    // ids of different kinds apart.

    public sealed class StreamGroupId { private StreamGroupId() { } }

    public sealed class StreamId { private StreamId() { } }

    public sealed class KeyId { private KeyId() { } }

    public sealed class BearerToken { private BearerToken() { } }

    public sealed class CollectionId { private CollectionId() { } }

    public sealed class ManagedArchiverCameraId { private ManagedArchiverCameraId() { } }

    public sealed class Name { private Name() { } }

    public sealed class TimeZoneId { private TimeZoneId() { } }

    public sealed class VideoFeed { private VideoFeed() { } }

    public sealed class VideoPlayback { private VideoPlayback() { } }
}
