// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.IWidget; the host is not shipped.
using System;
using System.Windows;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    /// <summary>
    /// A tile of a dashboard: its place on the grid, its limits and its views.
    /// </summary>
    public interface IWidget : IDisposable
    {
        Guid Id { get; }

        string WidgetName { get; }

        bool IsPublic { get; }

        bool IsLoaded { get; set; }

        bool IsSelected { get; set; }

        bool IsPrivilegeGranted { get; set; }

        bool IsRefreshable { get; }

        bool IsResizableHorizontally { get; }

        bool IsResizableVertically { get; }

        Size WidgetSize { get; set; }

        Size MinWidgetSize { get; }

        Size MaxWidgetSize { get; }

        Point Position { get; set; }

        int ZOrder { get; set; }

        TimeSpan RefreshInterval { get; set; }

        string SpecificConfiguration { get; set; }

        UIElement OptionsView { get; }

        void Initialize(IWorkspace workspace);
    }
}
