// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityListBox; the host is not shipped.
using System;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A list box of entities, each shown with its icon and name.
    /// </summary>
    public class EntityListBox : ListBox, IDisposable
    {
        public IWorkspace Workspace { get; private set; }

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public void Dispose()
        {
        }
    }
}
