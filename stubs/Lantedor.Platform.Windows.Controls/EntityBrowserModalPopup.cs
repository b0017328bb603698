// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserModalPopup; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The entity browser shown in a pop-up to pick entities.
    /// </summary>
    public class EntityBrowserModalPopup : IDisposable
    {
        public IWorkspace Workspace { get; private set; }

        public bool AllowSynchronizedEntities { get; set; }

        public bool CanConfigure { get; set; }

        public int MaximumSelectionCount { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public List<Guid> ExcludedEntities { get; } = new List<Guid>();

        public IEntityTypeCollectionData EntityTypes { get; } = new EntityTypeCollectionData();

        public IEntityTypeCollection SelectableEntityTypes { get; } = new EntityTypeCollection();

        public List<Guid> SelectedEntities { get; } = new List<Guid>();

        /// <summary>
        /// True when the user closed the pop-up with its OK button.
        /// </summary>
        public bool IsSelectionConfirmed { get; protected set; }

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        public event EventHandler Closed;

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public void OverrideProvider(EntityType entityType, Type viewType)
        {
        }

        public void Show()
        {
        }

        public void Dispose()
        {
        }
    }
}
