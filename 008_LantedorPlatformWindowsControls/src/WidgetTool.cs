using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using System;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Widget tool in widget creation panel.
    /// </summary>
    public class WidgetTool : DependencyObject, IDisposable
    {
        /// <summary>
        /// Dependency properties so that XAML can bind to them. Their setters are private, and the
        /// values are copied from the builder once.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(WidgetTool), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ThumbnailProperty =
            DependencyProperty.Register(nameof(Thumbnail), typeof(ImageSource), typeof(WidgetTool));

        public static readonly DependencyProperty WidgetNameProperty =
            DependencyProperty.Register(nameof(WidgetName), typeof(string), typeof(WidgetTool), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The tool disposes this builder if it is disposable. A builder shared elsewhere must not
        /// be used after its tool is disposed.
        /// </summary>
        private readonly IWidgetBuilder m_builder;

        /// <summary>
        /// The widget category
        /// </summary>
        public IWidgetCategory Category { get; }

        /// <summary>
        /// Gets or sets the tooltip description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            private set => SetValue(DescriptionProperty, value);
        }

        /// <summary>
        /// Gets or sets the thumbnail image.
        /// </summary>
        /// <value>
        /// The thumbnail.
        /// </value>
        public ImageSource Thumbnail
        {
            get => (ImageSource)GetValue(ThumbnailProperty);
            private set => SetValue(ThumbnailProperty, value);
        }

        /// <summary>
        /// Gets the type of the <see cref="IWidget"/>.
        /// </summary>
        public Guid Type { get; }

        /// <summary>
        /// Gets the name of the <see cref="IWidget"/>.
        /// </summary>
        public string WidgetName
        {
            get => (string)GetValue(WidgetNameProperty);
            private set => SetValue(WidgetNameProperty, value);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        internal WidgetTool(IWidgetBuilder widgetBuilder, IWidgetCategory category)
        {
            // A snapshot of the builder's metadata. Later changes on the builder are not reflected
            // here.
            m_builder = widgetBuilder;
            WidgetName = widgetBuilder.WidgetName;
            Description = widgetBuilder.Description;
            Thumbnail = widgetBuilder.Thumbnail;
            // May be null when the workspace has no widget service.
            Category = category;
            Type = widgetBuilder.UniqueId;
        }

        /// <summary>
        /// Create a widget.
        /// </summary>
        /// <param name="workspace">Epsilon workspace.</param>
        internal IWidget CreateWidget(IWorkspace workspace)
        {
            // Create a new widget via the builder.
            var widget = m_builder.CreateWidget(new WidgetBuilderContext(m_builder.UniqueId));
            // Every call returns a new widget already initialized with the workspace.
            widget.Initialize(workspace);
            return widget;
        }

        /// <summary>
        /// Check if the zone has the privilege for the widget.
        /// </summary>
        /// <param name="workspace">Epsilon workspace.</param>
        internal bool HasPrivilege(IWorkspace workspace)
        {
            return m_builder.HasPrivilege(workspace);
        }

        /// <summary>
        /// Dispose the resources of the widget.
        /// </summary>
        public void Dispose()
        {
            (m_builder as IDisposable)?.Dispose();
        }
    }
}
