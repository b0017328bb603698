// Stand-in for the host's Lantedor.Windows.Data.Converters.OneWayValueConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Windows.Data.Converters
{
    /// <summary>
    /// A converter that only converts to the target.
    /// </summary>
    public abstract class OneWayValueConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
