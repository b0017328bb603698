// Stand-in for the host's Lantedor.Windows.Data.Converters.TextColorContrastConverter; the host is not shipped.
using System;
using System.Globalization;

namespace Lantedor.Windows.Data.Converters
{
    /// <summary>
    /// Gives the text brush that reads best on the background brush it converts.
    /// </summary>
    public class TextColorContrastConverter : OneWayValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
