using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>Partition browser item.</summary>
    public class AccessRightRootPartitionBrowserItem : AccessRightPartitionBrowserItem
    {
        /// <summary>
        /// Gets value specifying if user can modify the access of the item
        /// </summary>
        public override bool CanUserModifyPartition
        {
            get
            {
                // For the root item, the root partition must also resolve in the entity manager.
                if (base.CanUserModifyPartition)
                {
                    return this.Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition>(Lantedor.Synergis.Common.Guids.RootPartition) != null;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the Entity as Partition
        /// </summary>
        public override Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition Partition
        {
            get
            {
                if (this.m_partition == null && Proxy != null)
                {
                    // The access target is the root partition, not the item's own entity, which is
                    // the system configuration.
                    this.m_partition = Proxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPartition>(Lantedor.Synergis.Common.Guids.RootPartition);
                }
                return this.m_partition;
            }
        }

        /// <summary>
        /// Gets the type of the associated entity
        /// </summary>
        public override Lantedor.Synergis.Common.Enumerations.EntityType Type
        {
            get
            {
                // The item always reports itself as a partition, whatever entity it wraps.
                return EntityType.Partition;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="AccessRightRootPartitionBrowserItem"/> class.</summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The presenter.</param>
        /// <param name="boEntity">The bo entity.</param>
        public AccessRightRootPartitionBrowserItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity boEntity,
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        /// <summary>Internals the expand.</summary>
        /// <returns></returns>
        protected override async System.Threading.Tasks.Task<System.Collections.Generic.HashSet<System.Guid>> InternalExpandAsync(System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            HashSet<Guid> partitions = new HashSet<Guid>();
            // The children are the system configuration's root partitions. Any other entity gives
            // no children.
            IBOSystemConfiguration systemConfig = this.m_boEntity as IBOSystemConfiguration;
            if (systemConfig != null)
            {
                EntityGuidQuery query = new EntityGuidQuery();
                List<Guid> rootPartitions = systemConfig.RootPartitions;
                foreach (Guid guid in rootPartitions)
                {
                    IBOPartition partition = this.Proxy.EntityManager.GetEntity<IBOPartition>(guid);
                    if (partition != null)
                    {
                        partitions.Add(guid);
                        query.AddQuery(guid, EntityType.Partition, (Lantedor.Synergis.Common.Enumerations.ValidFlags)642);
                    }
                }
                // NOTE: For some reason when using the synchronous call instead of the async, the log prints an exception which is hidden but clutters the log
                await this.Proxy.EntityManager.EntityQueryAsync(query);
                ct.ThrowIfCancellationRequested();
            }
            return partitions;
        }

        /// <summary>Updates the icon.</summary>
        public override void UpdateIcon()
        {
            // The root item always uses the partition icon rather than one for its own entity.
            this.Icon = ImageProvider.GetImageSource(EntityType.Partition.GetSmallImage());
        }
    }
}
