// Stand-in for the host's Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.OpacityConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Mapping.Engine.GreatMaps.Providers.Wms
{
    /// <summary>
    /// Converts a layer opacity for display.
    /// </summary>
    public class OpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
