// Stand-in for the host's Lantedor.Correlation.Datum; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Geometry;

namespace Lantedor.Correlation
{
    /// <summary>
    /// One record a correlation data source returns.
    /// </summary>
    public class Datum
    {
        public Guid SourceRole { get; set; }

        public Guid DataType { get; set; }

        public Coordinate Location { get; set; }

        public DateTime TimestampUtc { get; set; }

        public string SourceId { get; set; }

        public Dictionary<string, string> AdditionalParameters { get; set; }
    }
}
