using Lantedor.Sentinel.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using System;
using System.Collections.Generic;
using System.Linq;
using Define = Lantedor.Sentinel.Common.Config.Define;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>Hold the accessible partitions as a browser for use by various controls.</summary>
    public class EntityBrowserAccessiblePartitionsView : EntityBrowserPrivilegedView
    {
        /// <summary>The full list of supported entities</summary>
        private readonly Lantedor.Synergis.Common.Config.IEntityTypeCollectionData m_entityTypes = new Lantedor.Synergis.Common.Config.EntityTypeCollectionData()
        {
            {
                Synergis.Common.Enumerations.EntityType.Partition,
                System.Array.Empty<byte>()
            },
            {
                Synergis.Common.Enumerations.EntityType.RootPartitionBrowserItem,
                System.Array.Empty<byte>()
            }
        };
        /// <summary>Gets the default list of supported entities</summary>
        public override Lantedor.Synergis.Common.Config.IEntityTypeCollectionData DefaultEntityTypes => m_entityTypes;

        /// <summary>
        /// Privileged entity to use for access check
        /// </summary>
        private IBOPrivilegedEntity m_privilegedEntity;

        /// <summary>
        /// Gets the effective user login configuration information
        /// </summary>
        public IBOPrivilegedEntity PrivilegedEntity
        {
            // When no entity has been set, access is checked for the current user.
            get { return m_privilegedEntity ?? Proxy.EntityManager.CurrentUser; }
            set { m_privilegedEntity = value; }
        }

        /// <summary>
        /// Instantiate a new view for a BO entity
        /// </summary>
        public override BrowserItem CreateBrowserItem(IBOEntity entity)
        {
            // Only the two supported types get an item. Any other type returns null.
            if (entity.Type == Synergis.Common.Enumerations.EntityType.Partition)
            {
                return new AccessiblePartitionBrowserItem(Workspace, Presenter, entity, PrivilegedEntity);
            }
            else if (entity.Type == EntityType.RootPartitionBrowserItem)
            {
                return new AccessibleRootPartitionBrowserItem(Workspace, Presenter, entity, PrivilegedEntity);
            }
            return null;
        }

        /// <summary>
        /// Can item be linked to its parent
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool IsSelectable(BrowserItem item)
        {
            if (!EntityTypes.Contains(item.Type))
            {
                return false;
            }

            // The system configuration stands for the root partition here. It is selectable only
            // if the root partition resolves and is accessible from the privileged entity.
            if (item.Guid == Synergis.Common.Guids.SystemConfiguration)
            {
                var partitionRef = Proxy.EntityManager.GetEntity<IBOPartition>(Synergis.Common.Guids.RootPartition);
                if (partitionRef == null || !partitionRef.IsAccessibleFrom(PrivilegedEntity.EntityGuid))
                {
                    return false;
                }
            }

            return base.IsSelectable(item);
        }

        /// <summary>
        /// Creates the root items to display in the view.
        /// </summary>
        protected override System.Collections.Generic.List<BrowserItem> CreateRootItems()
        {
            // A single root built from the system configuration, always as an
            // AccessibleRootPartitionBrowserItem.
            return new List<BrowserItem>()
            {
                new AccessibleRootPartitionBrowserItem(Workspace, Presenter, Proxy.EntityManager.SystemConfiguration, PrivilegedEntity)
            };
        }

        /// <summary>Gets the parents of the entity</summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        protected override List<Guid> GetParents(IBOEntity entity)
        {
            // Hierarchical types use their hierarchical parents; all other types use their plain
            // parents.
            if (Define.GlobalTypes.HierarchichalEntityTypes.Contains(entity.Type))
            {
                return new List<Guid>(entity.HierarchicalParents);
            }
            return new List<Guid>(entity.Parents);
        }

        /// <summary>Gets the root item.</summary>
        /// <param name="entityGuid">The entity unique identifier.</param>
        /// <returns></returns>
        protected override BrowserItem GetRootItem(Guid entityGuid)
        {
            // hack, for Accessible Partition Access View, we replace Root Partiton by System Configuration
            if (entityGuid == Synergis.Common.Guids.RootPartition)
            {
                // A new set of root items is built on every call, so the item returned is a fresh
                // instance. The result is null if none of them is an
                // AccessibleRootPartitionBrowserItem.
                List<BrowserItem> items = CreateRootItems();
                if (items != null)
                {
                    return items.FirstOrDefault(item => item is AccessibleRootPartitionBrowserItem);
                }
                return null;
            }
            return base.GetRootItem(entityGuid);
        }
    }
}
