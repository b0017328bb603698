// Stand-in for the host's Lantedor.Platform.Windows.Controls.ComboEntityBrowser; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A combo box that picks one entity from an entity browser in its drop-down.
    /// </summary>
    public class ComboEntityBrowser : ContentControl, IDisposable
    {
        public IWorkspace Workspace { get; private set; }

        public EntityBrowserProvider Provider { get; set; }

        public SearchProviderBase SearchProvider { get; set; }

        public string EmptySelectionMessage { get; set; }

        public Guid SelectedEntity { get; set; }

        public bool IsUserSelectionChanged { get; protected set; }

        public Type ViewType { get; set; }

        public IEntityTypeCollectionData EntityTypes { get; } = new EntityTypeCollectionData();

        public IEntityTypeCollection SelectableEntityTypes { get; } = new EntityTypeCollection();

        public bool AllowSynchronizedEntities { get; set; }

        public bool IsEmptyGuidAllowed { get; set; }

        public List<Guid> ExcludedEntities { get; set; } = new List<Guid>();

        public event EventHandler SelectionChanged;

        public event EventHandler DropDownOpened;

        public event EventHandler DropDownClosed;

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Chooses between the plain list and the browser from the entity types.
        /// </summary>
        public void AutoDetermineMode()
        {
        }

        public void Refresh()
        {
        }

        public void Dispose()
        {
        }
    }
}
