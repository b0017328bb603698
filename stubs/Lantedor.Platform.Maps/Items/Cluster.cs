// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Cluster, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a cluster: several map items grouped under one marker.
    /// </summary>
    public partial class Cluster : MapItem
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
    }
}
