// Stand-in for the host's Lantedor.Windows.Controls.ModalPopup; the host is not shipped.
using System;
using System.Windows;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// A window shown over its owner, as a modal popup of the workspace.
    /// </summary>
    public class ModalPopup : Window, IDisposable
    {
        public ModalPopup()
        {
            CloseOnBorderClick = true;
        }

        /// <summary>
        /// Closes the popup when the user clicks outside its content.
        /// </summary>
        public bool CloseOnBorderClick { get; set; }

        public Lantedor.Workspace.IWorkspace Workspace { get; private set; }

        public virtual void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public void ChangeCloseButtonVisibility(Visibility visibility)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
