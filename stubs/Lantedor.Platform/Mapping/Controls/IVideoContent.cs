// Stand-in for the host's Lantedor.Mapping.Controls.IVideoContent; the host is not shipped.
using System;

namespace Lantedor.Mapping.Controls
{
    /// <summary>
    /// A map content that plays video.
    /// </summary>
    public interface IVideoContent
    {
        /// <summary>
        /// Plays the video back from that time.
        /// </summary>
        void ApplyPlayback(DateTime time);
    }
}
