// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Cluster, which was not shipped with the part.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Fields;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    public partial class Cluster
    {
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
