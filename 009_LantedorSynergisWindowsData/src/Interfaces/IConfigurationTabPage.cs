using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Forms;

namespace Lantedor.Synergis.Windows.Data.Interfaces
{
    /// <summary>
    ///     Interface implemented by every configuration TB page
    /// </summary>
    public interface IConfigurationTabPage : ITabPage, ICommittableControl
    {
        #region Properties

        /// <summary>
        /// Category (System Tab name) this page belong to
        /// </summary>
        /// <remarks>Categories are also defined in Common class</remarks>
        Guid Category { get; set; }

        /// <summary>
        /// Entity currently being edit when this configuration page is selected
        /// </summary>
        IBOEntity Entity { get; set; }

        /// <summary>
        /// This method is called every time the user selects a different entity 
        /// in the treeview while another entity is being edited.
        /// This method should not update the Entity property of the page.
        /// The page should be reinitialized by setting its Entity property
        /// the first time, then by changing the parameters specific to that
        /// particular configuration page type.
        /// </summary>
        void ResetEntity();

        /// <summary>
        ///     Can the page be shown when a filter is entered?
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Read-only name of the page. It takes no part in the Entity or Category state that the
        /// configuration tool sets.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Read-only flag that lets the tool treat access-control pages apart from the others
        /// without checking their concrete type.
        /// </summary>
        bool IsAccessControlRelated { get; }

        /// <summary>
        /// Read-only ordering value among pages. It cannot be changed after creation through this
        /// interface.
        /// </summary>
        int Priority { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when IsVisible changes, for example when a filter is entered, so hosts can show
        /// or hide the page without polling the property.
        /// </summary>
        event EventHandler IsVisibleChanged;

        #endregion

        #region Methods

        /// <summary>
        ///     Bring this page to focus (from the other tab backing this one, for example.)
        /// </summary>
        void BringToFocus();

        /// <summary>
        ///     Enable/Disable the page.
        /// </summary>
        /// <param name="enable">Enable or disable</param>
        void EnablePage(bool enable);

        /// <summary>
        ///     Refresh the page and its widgets
        /// </summary>
        void RefreshPage();

        /// <summary>
        /// Initializes the page after instantiation.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Unlike BringToFocus, this forces the page through its activation again even when it is
        /// already the current page.
        /// </summary>
        void ForceReactivation();

        /// <summary>
        /// Returns a text summary of the page's state for diagnostics only. It has no effect on
        /// editing or committing.
        /// </summary>
        string GetDebugSummary();

        /// <summary>
        /// Ends the modifications of the entity. It will perform any validation on the page
        /// </summary>
        /// <returns>Null if user cancels, true if entity is valid otherwise false</returns>
        bool? EndModifications();
        #endregion
    }

    /// <summary>
    /// Identity page variant that also adds IDisposable. The service's Release can dispose pages
    /// once no references remain, so holders must not use an instance after releasing it.
    /// </summary>
    public interface IIdentityConfigurationTabPage : IConfigurationTabPage, ITabPage, ICommittableControl, IDisposable
    {
        /// <summary>
        /// Check this before calling UpdateThumbnail, because pages may refuse thumbnail changes.
        /// </summary>
        bool CanModifyThumbnail{ get; }

        /// <summary>
        /// Receives a WPF bitmap even though the tool also uses Windows Forms types, so callers
        /// pass a BitmapSource rather than a Forms image.
        /// </summary>
        void UpdateThumbnail(System.Windows.Media.Imaging.BitmapSource thumbnail);
    }

    /// <summary>
    /// Sub-page variant that edits a second entity alongside Entity. It is disposable for the same
    /// reason as the identity page.
    /// </summary>
    public interface ISubConfigurationTabPage : IConfigurationTabPage, ITabPage, ICommittableControl, IDisposable
    {
        /// <summary>
        /// Separate from Entity. ResetEntity rules about not touching Entity do not cover this
        /// property.
        /// </summary>
        IBOEntity SubEntity { get; set; }

        /// <summary>
        /// Lets the host test an entity Guid before assigning SubEntity, so that unsupported
        /// entities are never handed to the page.
        /// </summary>
        bool IsSubEntitySupported(Guid entityId);
    }
}
