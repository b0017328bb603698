// Stand-in for the host's Lantedor.Sentinel.Common.StreamingType; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common
{
    /// <summary>
    /// The streaming types of video requests.
    /// </summary>
    public static class StreamingType
    {
        public static readonly Guid Live = Guid.NewGuid();
        public static readonly Guid Playback = Guid.NewGuid();
        public static readonly Guid Thumbnail = Guid.NewGuid();
        public static readonly Guid Ptz = Guid.NewGuid();

        public static readonly Guid[] All = { Live, Playback, Thumbnail, Ptz };
    }
}
