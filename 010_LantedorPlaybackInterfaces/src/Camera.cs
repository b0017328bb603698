/*
 * Describes one camera with its ids in the local system, the cloud stream group and the managed
 * archiver, plus its name, time zone, and feed and playback addresses. Identity, ordering and
 * hashing all rest on the same three keys: camera id, collection id and stream group id. Two
 * instances that differ only in name, feed, time zone or URLs are therefore equal and sort
 * together. Every property is a data contract member, so all of them serialize.
 */
using Lantedor.Playback.Interfaces.CloudArchives;
using Lantedor.Playback.Interfaces.OmnicastMediaServices;
using System;
using System.Runtime.Serialization;

namespace Lantedor.Playback.Interfaces
{
    [DataContract]
    public class Camera : IEquatable<Camera>, IComparable<Camera>
    {
        [DataMember]
        public GuidId<CameraId> CameraId { get; }

        [DataMember]
        public GuidId<CollectionId> CollectionId { get; }

        [DataMember]
        public GuidId<ManagedArchiverCameraId> ManagedArchiverCameraId { get; }

        [DataMember]
        public StringId<StreamGroupId> StreamGroupId { get; }

        [DataMember]
        public StringId<TimeZoneId> TimeZone { get; }

        [DataMember]
        public string CameraName { get; }

        [DataMember]
        public GuidId<VideoFeed> VideoFeedId { get; }

        [DataMember]
        public StringId<VideoFeed> VideoFeedUrl { get; }

        /// <summary>
        /// The only settable property; every other value is fixed when the camera is constructed.
        /// </summary>
        [DataMember]
        public StringId<VideoPlayback> VideoPlaybackUrl { get; set; }

        /// <summary>
        /// Every argument has a default, so a camera can be built from any subset. Unset ids stay
        /// at their struct default and the name becomes an empty string.
        /// </summary>
        public Camera(
            StringId<StreamGroupId> streamGroupId = default,
            GuidId<CameraId> cameraId = default,
            GuidId<CollectionId> collectionId = default,
            StringId<TimeZoneId> timeZone = default,
            GuidId<ManagedArchiverCameraId> managedArchiverCameraId = default,
            string name = "",
            GuidId<VideoFeed> videoFeedId = default,
            StringId<VideoFeed> videoFeedUrl = default,
            StringId<VideoPlayback> videoPlaybackUrl = default)
        {
            StreamGroupId = streamGroupId;
            CameraId = cameraId;
            CollectionId = collectionId;
            TimeZone = timeZone;
            ManagedArchiverCameraId = managedArchiverCameraId;
            CameraName = name;
            VideoFeedId = videoFeedId;
            VideoFeedUrl = videoFeedUrl;
            VideoPlaybackUrl = videoPlaybackUrl;
        }

        /// <summary>
        /// Orders by camera id, then collection id, then stream group id, and a later key is
        /// consulted only when every earlier key ties. Example: two cameras with equal camera ids
        /// but different collection ids are ordered by collection id, and their stream groups are
        /// never compared.
        /// </summary>
        public int CompareTo(Camera other)
        {
            int result = CameraId.CompareTo(other.CameraId);

            if (result != 0)
            {
                return result;
            }

            result = CollectionId.CompareTo(other.CollectionId);

            return result == 0 ? StreamGroupId.CompareTo(other.StreamGroupId) : result;
        }

        public bool Equals(Camera other)
        {
            return CameraId == other.CameraId && CollectionId.Equals(other.CollectionId) && StreamGroupId.Equals(other.StreamGroupId);
        }

        /// <summary>
        /// Hashes exactly the three keys that Equals compares, so cameras that are equal always
        /// produce the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (CameraId, CollectionId, StreamGroupId).GetHashCode();
        }

        public override string ToString()
        {
            return $"{CameraId}, {StreamGroupId}, {VideoFeedId}, {CameraName}, {VideoFeedUrl}, {VideoPlaybackUrl}";
        }
    }
}
