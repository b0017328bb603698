// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.MemberWorkstationsPageQuery; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// One page of the workstations a member (user or group) may use.
    /// </summary>
    public class MemberWorkstationsPageQuery : EntityPageQuery
    {
        public Guid Member { get; set; }
    }
}
