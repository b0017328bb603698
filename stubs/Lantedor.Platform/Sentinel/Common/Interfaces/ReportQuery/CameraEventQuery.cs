// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.CameraEventQuery; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    /// <summary>
    /// Queries the events of cameras.
    /// </summary>
    public class CameraEventQuery : ReportQuery
    {
        public CameraEventQuery(bool useDeviceTimeZone)
            : base(useDeviceTimeZone)
        {
        }

        public List<EventType> Events { get; } = new List<EventType>();

        public List<Guid> MediaTypes { get; set; } = new List<Guid>();

        /// <summary>
        /// The least event value (such as a motion percentage) asked for.
        /// </summary>
        public int? ValueFilter { get; set; }

        public string DescriptionFilter { get; set; }
    }
}
