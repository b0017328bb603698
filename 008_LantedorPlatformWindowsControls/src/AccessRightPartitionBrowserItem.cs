using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Partition browser item.
    /// </summary>
    public class AccessRightPartitionBrowserItem : AccessRightBrowserItem
    {
        /// <summary>
        /// Gets value specifying if user can modify the access of the item
        /// </summary>
        public override bool CanUserModifyPartition
        {
            get
            {
                // Access may be changed only when the logged-on user has Modify access to the
                // privileged entity.
                return this.PrivilegedEntity.LoggedOnUserHasAccess(Lantedor.Synergis.Common.Enumerations.EntityAccessLevel.Modify);
            }
        }

        /// <summary>Tells whether this instance is a partition, or not.</summary>
        /// <value><c>true</c> if this instance is partition; otherwise, <c>false</c>.</value>
        public override bool IsPartition
        {
            get
            {
                return true;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="AccessRightPartitionBrowserItem"/> class.</summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The presenter.</param>
        /// <param name="boEntity">The bo entity.</param>
        public AccessRightPartitionBrowserItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity boEntity,
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }

        /// <summary>Internals the expand.</summary>
        /// <returns></returns>
        protected override async System.Threading.Tasks.Task<System.Collections.Generic.HashSet<System.Guid>> InternalExpandAsync(System.Threading.CancellationToken ct)
        {
            // This returns only child partitions that the entity manager can resolve. If the
            // entity is not a partition, it returns an empty set.
            ct.ThrowIfCancellationRequested();
            HashSet<Guid> partitions = new HashSet<Guid>();
            IBOPartition partition = this.m_boEntity as IBOPartition;
            if (partition != null)
            {
                EntityGuidQuery query = new EntityGuidQuery();
                List<Guid> allChildrenPartitions = partition.ChildPartitions;
                foreach (Guid childPartition in allChildrenPartitions)
                {
                    IBOPartition childPartitionEntity = this.Proxy.EntityManager.GetEntity<IBOPartition>(childPartition);
                    if (childPartitionEntity != null)
                    {
                        partitions.Add(childPartition);
                        // All resolved children are fetched in one batched query rather than one
                        // query each.
                        query.AddQuery(childPartition, EntityType.Partition, (ValidFlags)642);
                    }
                }

                // NOTE: For some reason when using the synchronous call instead of the async, the log prints an exception which is hidden but clutters the log
                await this.Proxy.EntityManager.EntityQueryAsync(query);
                // Cancellation is checked again after the query, so a cancelled expand throws
                // instead of returning children.
                ct.ThrowIfCancellationRequested();
            }
            return partitions;
        }
    }
}
