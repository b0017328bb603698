// Stand-in for the host's Lantedor.Platform.Windows.Controls.Configurations.EntityStatusBar; the host is not shipped.
using System;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// The status bar of the entity shown in the configuration tool.
    /// </summary>
    public class EntityStatusBar : UserControl, IDisposable
    {
        IWorkspace m_workspace;

        public IBOEntity Entity { get; private set; }

        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
        }

        public void LoadEntity(IBOEntity entity)
        {
            Entity = entity;
        }

        public void Dispose()
        {
            Entity = null;
        }
    }
}
