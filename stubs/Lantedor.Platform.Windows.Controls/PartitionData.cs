// Stand-in for the host's Lantedor.Platform.Windows.Controls.PartitionData; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.BusinessObjects;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    public class PartitionData
    {
        public Dictionary<Guid, PartitionInfo> PartitionInfos { get; } = new Dictionary<Guid, PartitionInfo>();

        /// <summary>
        /// The partitions the entity should have access to but has not.
        /// </summary>
        public List<IBOPartition> MissingPartitions { get; } = new List<IBOPartition>();

        public List<string> TopMissingPartitionNames { get; } = new List<string>();

        public void GrantMissingPartitions()
        {
        }
    }
}
