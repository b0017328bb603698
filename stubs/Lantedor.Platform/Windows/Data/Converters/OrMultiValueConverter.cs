// Stand-in for the host's Lantedor.Windows.Data.Converters.OrMultiValueConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Linq;

namespace Lantedor.Windows.Data.Converters
{
    /// <summary>
    /// True when at least one of the values is true.
    /// </summary>
    public class OrMultiValueConverter : OneWayMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.OfType<bool>().Any(value => value);
        }
    }
}
