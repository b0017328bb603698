// Stand-in for the host's Lantedor.Windows.Controls.TimeSpanPicker; the host is not shipped.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// Picks a time span.
    /// </summary>
    public class TimeSpanPicker : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(TimeSpan), typeof(TimeSpanPicker));

        public TimeSpan Value
        {
            get { return (TimeSpan)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
