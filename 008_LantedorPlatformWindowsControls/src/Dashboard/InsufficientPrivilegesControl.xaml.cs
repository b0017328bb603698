/*
 * Holds a Widget in a dependency property so that the control's XAML can bind to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Dashboard
{
    /// <summary>
    /// Interaction logic for InsufficientPrivilegesControl.xaml
    /// </summary>
    public partial class InsufficientPrivilegesControl : UserControl
    {
        public static readonly DependencyProperty WidgetDataProperty = DependencyProperty.Register("WidgetData", typeof(Widget), typeof(InsufficientPrivilegesControl));

        public Widget WidgetData
        {
            get => (Widget)GetValue(WidgetDataProperty);
            set => SetValue(WidgetDataProperty, value);
        }

        public InsufficientPrivilegesControl( Widget widget)
        {
            // Set before InitializeComponent so the value is already there when the XAML loads.
            WidgetData = widget;
            InitializeComponent();
            
        }

       
    }
}
