// Stand-in for the host's Lantedor.Synergis.Routables.Events.StreamingType; the host is not shipped.
using System;

namespace Lantedor.Synergis.Routables.Events
{
    public static class StreamingType
    {
        /// <summary>
        /// The string resource that names the streaming type. This stand-in has no table and uses
        /// the position of the type in Lantedor.Sentinel.Common.StreamingType.All, counted from 1.
        /// </summary>
        public static int GetStreamingTypeResourceId(Guid streamingType) => Array.IndexOf(Sentinel.Common.StreamingType.All, streamingType) + 1;
    }
}
