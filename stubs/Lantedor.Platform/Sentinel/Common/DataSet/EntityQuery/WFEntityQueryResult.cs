// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.WFEntityQueryResult; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// The entities an entity query found.
    /// </summary>
    public class WFEntityQueryResult
    {
        public List<Guid> Results { get; } = new List<Guid>();

        public int ResultCount => Results.Count;

        public bool Successful { get; set; }
    }
}
