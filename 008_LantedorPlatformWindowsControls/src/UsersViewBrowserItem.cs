/*
 * Defines the browser items at the root of the users view. The system configuration item loads its
 * children page by page through a user root entities query and reports whether a further page
 * exists. The partition item stands for the root partition and takes its child partitions from the
 * system configuration entity it wraps.
 */
namespace Lantedor.Platform.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Lantedor.Collections.Generic;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Common;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// EntityBrowserItem method specialized to quickly browse the SystemConfiguration's partitions and users
    /// </summary>
    public class UsersViewSystemConfigBrowserItem : PageBrowserItem
    {
        public UsersViewSystemConfigBrowserItem(
            IWorkspace workspace,
            EntityBrowserPresenter presenter,
            IBOEntity entity
        ) : base(workspace, presenter, entity) { }

        /// <summary>
        /// Query to get the first <c>PageSize + 1</c> entities of the current page.
        /// If we requested <c>PageSize + 1</c> entities, we know there is at least one more entity for the next page.
        /// </summary>
        protected override async Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Collects the GUIDs of the current page's root entities; FairGuidComparer decides
            // which GUIDs count as duplicates.
            var results = new HashSet<Guid>(FairGuidComparer.Default);
            RootEntitiesPageQuery rootEntitiesPageQuery = new UserRootEntitiesPageQuery
            {
                ValidFlag = ValidFlags.Name,
                PageSize = PageSize,
                Page = CurrentPage,
            };

            var entities = await Proxy.EntityManager.EntityQueryAsync(rootEntitiesPageQuery);
            ct.ThrowIfCancellationRequested();

            // When the query returns null, CanShowMore keeps its previous value and an empty set
            // is returned.
            if (entities != null)
            {
                // Example: with PageSize 50, 51 results set CanShowMore to true and 50 or fewer
                // set it to false; all returned GUIDs, the extra one included, are added to the
                // set.
                CanShowMore = entities.Results.Count > PageSize;
                results.AddRange(entities.Results);
            }

            return results;
        }
    }

    public class UsersViewSystemConfigPartitionBrowserItem : UsersViewPartitionItem
    {
        public override EntityType Type { get; } = EntityType.Partition;
        /// <summary>
        /// The GUID is always the root partition GUID, not the GUID of the wrapped system
        /// configuration entity.
        /// </summary>
        public override Guid Guid => Guids.RootPartition;
        protected override List<Guid> ChildPartitions
        {
            get
            {
                var partitions = new List<Guid>();
                // For a system configuration the configuration's own RootPartitions list is
                // returned; any other wrapped entity gives an empty list.
                if (m_boEntity is IBOSystemConfiguration config)
                {
                    partitions = config.RootPartitions;
                }

                return partitions;
            }
        }

        #region Constructor

        /// <inheritdoc />
        public UsersViewSystemConfigPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig)
            : base(workspace, presenter, systemConfig)
        { }

        /// <inheritdoc/>
        public override void UpdateIcon()
        {
            // The icon is always the small partition image, whatever entity the item wraps.
            Icon = ImageProvider.GetImageSource(EntityType.Partition.GetSmallImage());
        }
    }

    #endregion Constructor
}
