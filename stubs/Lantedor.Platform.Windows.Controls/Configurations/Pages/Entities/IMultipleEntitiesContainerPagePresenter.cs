// Stand-in for the host's Lantedor.Platform.Windows.Controls.Configurations.Pages.Entities.IMultipleEntitiesContainerPagePresenter; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls.Configurations.Pages.Entities
{
    /// <summary>
    /// A configuration page that holds the sub pages of several entities.
    /// </summary>
    public interface IMultipleEntitiesContainerPagePresenter
    {
        /// <summary>
        /// Raised by a sub page (the sender) when the entity it shows changes.
        /// </summary>
        event EventHandler InternalEntityChanged;

        /// <summary>
        /// Raised by a sub page (the sender) when its context menu is asked for.
        /// </summary>
        event EventHandler ContextMenuRequested;
    }
}
