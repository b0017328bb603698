// Stand-in for the host's Lantedor.Platform.Windows.Controls.CardholderViewSystemConfigPartitionBrowserItem; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The root item of the cardholder partition view: the system configuration shown as the root partition,
    /// whose children are the configuration's root partitions.
    /// </summary>
    public class CardholderViewSystemConfigPartitionBrowserItem : CardholderViewPartitionItem
    {
        public CardholderViewSystemConfigPartitionBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity systemConfig)
            : base(workspace, presenter, systemConfig)
        {
        }

        public override EntityType Type => EntityType.Partition;

        public override Guid Guid => Guids.RootPartition;

        protected override List<Guid> ChildPartitions => (m_boEntity as IBOSystemConfiguration)?.RootPartitions ?? new List<Guid>();
    }
}
