// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.ThumbnailQuery; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    /// <summary>
    /// Queries camera thumbnails at given times.
    /// </summary>
    public class ThumbnailQuery : ReportQuery
    {
        public ThumbnailQuery(bool useDeviceTimeZone)
            : base(useDeviceTimeZone)
        {
        }

        public List<Tuple<Guid, DateTime, int>> Timestamps { get; } = new List<Tuple<Guid, DateTime, int>>();

        public void AddTimestamp(Guid camera, DateTime timestamp, int width) => Timestamps.Add(Tuple.Create(camera, timestamp, width));
    }
}
