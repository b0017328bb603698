// Stand-in for the host's Lantedor.Platform.Common.Modules.MultiBooleanOrConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Lantedor.Platform.Common.Modules
{
    public class MultiBooleanOrConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => false;

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => null;
    }
}
