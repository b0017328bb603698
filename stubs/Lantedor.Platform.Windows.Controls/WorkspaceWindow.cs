// Stand-in for the host's Lantedor.Platform.Windows.Controls.WorkspaceWindow; the host is not shipped.
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A window of the workspace: initialized with the workspace, disposed when closed.
    /// </summary>
    public class WorkspaceWindow : Window, IDisposable
    {
        public IWorkspace Workspace { get; private set; }

        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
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
