// Stand-in for the host's Lantedor.Synergis.Windows.Controls.Interfaces.PluginContainerPagePresenter; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Platform.Interfaces.UI.Pages;

namespace Lantedor.Synergis.Windows.Controls.Interfaces
{
    /// <summary>
    /// A configuration tab page that shows a page a plug-in adds for an entity.
    /// </summary>
    public class PluginContainerPagePresenter : IConfigurationTabPage
    {
        public IEntityConfigurationPage Content { get; private set; }

        public Guid Identifier { get; } = Guid.NewGuid();

        public bool IsActive { get; set; }

        public bool IsTabVisible { get; set; } = true;

        public Guid Category { get; set; }

        public IBOEntity Entity { get; set; }

        public bool IsVisible { get; set; } = true;

        public string Name { get; set; }

        public bool IsAccessControlRelated { get; set; }

        public int Priority { get; set; }

        public event EventHandler IsVisibleChanged;

        public void SetContent(IEntityConfigurationPage page)
        {
            Content = page;
        }

        public void Initialize(IWorkspace workspace)
        {
        }

        public void ResetEntity()
        {
        }

        public void BringToFocus()
        {
        }

        public void EnablePage(bool enable)
        {
        }

        public void RefreshPage()
        {
        }

        public void ForceReactivation()
        {
        }

        public string GetDebugSummary()
        {
            return Name;
        }

        public bool? EndModifications()
        {
            return true;
        }

        public void Dispose()
        {
        }
    }
}
