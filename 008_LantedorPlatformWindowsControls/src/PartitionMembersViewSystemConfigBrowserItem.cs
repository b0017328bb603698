using System;
using System.Collections.Generic;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// PartitionMembersViewItem item representing a SystemConfig partition.
    /// </summary>
    public class PartitionMembersViewSystemConfigBrowserItem : PartitionMembersViewItem
    {
        #region Public properties

        /// <summary>
        /// Gets the entity type.
        /// </summary>
        public override EntityType Type { get { return EntityType.SystemConfig; } }

        /// <summary>
        /// Gets the GUID of the item.
        /// </summary>
        public override Guid Guid => Guids.RootPartition;

        /// <summary>
        /// Gets the child partitions.
        /// </summary>
        protected override List<Guid> ChildPartitions
        {
            get
            {
                // Starting from an empty list means a failed cast gives an empty list rather than
                // null.
                var childPartitions = new List<Guid>();
                // The wrapped entity may not be a system configuration; the "as" cast then yields
                // null instead of throwing, and the item reports no child partitions.
                var systemConfigEntity = m_boEntity as IBOSystemConfiguration;
                if (systemConfigEntity != null)
                {
                    childPartitions = systemConfigEntity.RootPartitions;
                }

                return childPartitions;
            }
        }

        #endregion Public properties

        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionMembersViewSystemConfigBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="presenter">The presenter.</param>
        /// <param name="systemConfig">System config entity.</param>
        public PartitionMembersViewSystemConfigBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig) : base(workspace, presenter, systemConfig)
        {
        }

        /// <summary>
        /// Updates the icon based on the item state.
        /// </summary>
        public override void UpdateIcon()
        {
            // The icon ignores the item state: it is always the small system-configuration image,
            // whatever entity the item wraps.
            Icon = ImageProvider.GetImageSource(EntityType.SystemConfig.GetSmallImage());
        }
    }
}
