/*
 * Abstract page browser item that reports itself as a partition and exposes the wrapped entity's
 * child partition ids to subclasses.
 */
using System;
using System.Collections.Generic;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    public abstract class PartitionViewPartitonBrowserItem : PageBrowserItem
    {
        /// <summary>
        /// Returns a fresh empty list whenever the wrapped entity isn't an IBOPartition, so
        /// subclasses can iterate without a null or type check.
        /// </summary>
        protected virtual List<Guid> ChildPartitions => m_boEntity is IBOPartition partition ? partition.ChildPartitions : new List<Guid>();

        public override bool IsPartition => true;

        protected PartitionViewPartitonBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition)
            : base(workspace, presenter, partition)
        {
        }
    }
}
