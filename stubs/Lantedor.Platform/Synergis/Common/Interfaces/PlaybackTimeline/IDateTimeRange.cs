// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.IDateTimeRange; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public interface IDateTimeRange
    {
        DateTime StartTime { get; }

        DateTime EndTime { get; }
    }
}
