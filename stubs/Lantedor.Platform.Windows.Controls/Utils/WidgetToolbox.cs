// Stand-in for the host's Lantedor.Utils.WidgetToolbox; the host is not shipped.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Lantedor.Platform.Windows.Controls;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Utils
{
    /// <summary>
    /// The widgets of one category in the widget panel, which the user drags onto the dashboard.
    /// </summary>
    public class WidgetToolbox : Control, IDisposable
    {
        public WidgetToolbox(IWorkspace workspace)
        {
        }

        public ObservableCollection<WidgetTool> AvailableWidgets { get; } = new ObservableCollection<WidgetTool>();

        public void Initialize(DashboardPanel dashboard)
        {
        }

        public void Dispose()
        {
        }
    }
}
