// Stand-in for the host's Lantedor.Platform.Interfaces.Dashboard.IWidgetBuilder; the host is not shipped.
using System;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Interfaces.Dashboard
{
    /// <summary>
    /// A component that makes one kind of dashboard widget.
    /// </summary>
    public interface IWidgetBuilder
    {
        Guid UniqueId { get; }

        string WidgetName { get; }

        string Description { get; }

        ImageSource Thumbnail { get; }

        /// <summary>
        /// The widget category the widget is listed under.
        /// </summary>
        Guid Category { get; }

        int Priority { get; }

        bool IsSupported(WidgetBuilderContext context);

        bool HasPrivilege(IWorkspace workspace);

        IWidget CreateWidget(WidgetBuilderContext context);
    }
}
