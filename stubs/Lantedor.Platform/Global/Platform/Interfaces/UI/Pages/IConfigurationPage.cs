// Stand-in for the host's Platform.Interfaces.UI.Pages.IConfigurationPage; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Platform.Interfaces.UI.Pages
{
    /// <summary>
    /// The page of the configuration tool.
    /// </summary>
    public interface IConfigurationPage
    {
        /// <summary>
        /// The tab page shown (a configuration tab page or a WinForms control), or null.
        /// </summary>
        object CurrentTabPage { get; set; }

        Guid DisplayedEntity { get; }

        IList<Guid> SelectedEntities { get; set; }

        bool IsConfigurationDirty { get; set; }

        event EventHandler<CurrentTabPageChangedEventArgs> CurrentTabPageChanged;

        event EventHandler<LoadConfigurationEventArgs> LoadConfiguration;

        event EventHandler DisplayedEntityChanged;

        void DisplayEntity(Guid entity);

        /// <summary>
        /// Ends the modifications of the current tab page: null if the user cancels, true if the entity is valid.
        /// </summary>
        bool? EndModifications();
    }
}
