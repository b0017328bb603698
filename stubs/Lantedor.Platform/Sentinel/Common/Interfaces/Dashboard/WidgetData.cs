// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Dashboard.WidgetData; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    /// <summary>
    /// What a dashboard stores of one widget.
    /// </summary>
    public class WidgetData
    {
        public Guid SerializationId { get; set; }

        public Guid WidgetTypeId { get; set; }

        public Size WidgetSize { get; set; }

        public Point Position { get; set; }

        public TimeSpan RefreshRate { get; set; }

        public bool RefreshAutomatically { get; set; }

        public string SpecificConfiguration { get; set; }

        public Color BackgroundColor { get; set; }

        public bool ShowTitle { get; set; }

        public string Title { get; set; }

        public int ZOrder { get; set; }
    }
}
