// Stand-in for the host's Lantedor.Platform.Windows.Controls.EventBrowser; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A searchable list of the event types of the system (or of one entity type).
    /// </summary>
    public class EventBrowser : UserControl, IDisposable
    {
        public IEventBrowserDataProvider DataProvider { get; set; }

        public EventTypeData EventTypeData { get; set; }

        public EventTypeData SelectedEvent { get; set; }

        public EntityType SelectedEntityType { get; set; }

        public bool IsEmptySelectionAllowed { get; set; }

        public bool IsSelectionValid { get; set; }

        public bool IsSearchFocused { get; set; }

        /// <summary>
        /// True while the list is being refiltered from the search text.
        /// </summary>
        public bool IsApplyingFilter { get; set; }

        public event EventHandler EventTypeDataChanged;

        public event EventHandler SelectionChanged;

        public void Initialize(IWorkspace workspace, IList<EventTypeData> events, IEventBrowserDataProvider dataProvider)
        {
            DataProvider = dataProvider;
        }

        public void Initialize(IWorkspace workspace, EntityType entityType, IEventBrowserDataProvider dataProvider)
        {
            SelectedEntityType = entityType;
            DataProvider = dataProvider;
        }

        public void SearchFocus()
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
