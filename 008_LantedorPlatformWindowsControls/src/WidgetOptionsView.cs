using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base class for widget edition page.
    /// </summary>
    public class WidgetOptionsView : UserControl, IWidgetOptionsView
    {
        /// <summary>Encapsulates the dependency property for the widget data.</summary>
        public static readonly DependencyProperty WidgetDataProperty = DependencyProperty.Register(nameof(WidgetData), typeof(IWidget), typeof(WidgetOptionsView), new PropertyMetadata(OnWidgetDataChanged));

        /// <summary>
        /// Gets or sets widget to be edited.
        /// </summary>
        public IWidget WidgetData
        {
            get { return (IWidget)GetValue(WidgetDataProperty); }
            set { SetValue(WidgetDataProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the WidgetOptionsView class.
        /// </summary>
        public WidgetOptionsView()
        {
        }

        /// <summary>
        /// Initializes a new instance of the WidgetOptionsView class.
        /// </summary>
        public WidgetOptionsView(IWidget widgetData)
        {
            // Setting the property here fires OnWidgetDataChanged, which calls the virtual
            // Refresh. In a derived class that happens before the derived constructor body runs,
            // so overrides must cope with fields that are not yet set.
            WidgetData = widgetData;
        }

        /// <summary>
        ///  Refresh the UI.
        /// </summary>
        protected virtual void Refresh() { }

        /// <summary>
        /// <see cref="WidgetData"/> has changed.
        /// </summary>
        private static void OnWidgetDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Refresh runs on every change, including a change to null, so overrides must handle a
            // null WidgetData.
            var editionPage = d as WidgetOptionsView;
            editionPage?.Refresh();
        }
    }
}
