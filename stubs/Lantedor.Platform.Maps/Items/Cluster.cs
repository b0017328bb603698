// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Cluster, which was not shipped with the part.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Interfaces.Fields;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a cluster: several map items grouped under one marker.
    /// </summary>
    public class Cluster : MapItem
    {
        private readonly MOCluster m_cluster;

        public Cluster(MOCluster cluster)
        {
            m_cluster = cluster;
        }

        public override Guid Type => EntityTypeId.Cluster;

        protected override IMapObject CreateMapObject()
        {
            return m_cluster;
        }

        /// <summary>
        /// The map objects grouped under the cluster.
        /// </summary>
        public List<IMapObject> Items => m_cluster.Items;

        /// <summary>
        /// Whether the events of the clustered entities are monitored.
        /// </summary>
        public bool MonitorEvents { get; set; }

        /// <summary>
        /// The event fields the cluster's tile shows, or null.
        /// </summary>
        public FieldsCollection Fields { get; set; }

        public bool HasAlarmNotification() => false;
    }
}
