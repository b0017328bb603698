// Stand-in for the host's Lantedor.Platform.Interfaces.Dashboard.WidgetBuilderContext; the host is not shipped.
using System;

namespace Lantedor.Platform.Interfaces.Dashboard
{
    /// <summary>
    /// What a widget is asked for: the kind of widget to build.
    /// </summary>
    public class WidgetBuilderContext
    {
        public WidgetBuilderContext(Guid widgetType)
        {
            WidgetType = widgetType;
        }

        public Guid WidgetType { get; }
    }
}
