using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Browser item class for Partitions and Cardholders
    /// </summary>
    public abstract class AccessibleBrowserItem : BrowserItem
    {
        /// <summary>
        /// Gets the "privileged entity" value
        /// </summary>
        protected Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPrivilegedEntity PrivilegedEntity { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessibleBrowserItem"/> class.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="presenter">The presenter.</param>
        /// <param name="boEntity">The BO entity.</param>
        protected AccessibleBrowserItem(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityBrowserPresenter presenter, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity boEntity, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOPrivilegedEntity privilegedEntity)
            : base(workspace, presenter, boEntity)
        {
            // The entity whose access is shown is kept here for subclasses to use.
            PrivilegedEntity = privilegedEntity;
            // The item starts with one placeholder child. Unlike the access-right items, no
            // refresh is started here.
            Children.Add(Lantedor.Platform.Windows.Controls.BrowserItem.Empty);
        }
    }
}
