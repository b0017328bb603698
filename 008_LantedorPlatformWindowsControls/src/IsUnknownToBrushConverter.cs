/*
 * One-way WPF converter that colours an action list item red when it is an UnkownActionTypeItem
 * showing the missing-threat-level icon, and white in every other case.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Synergis.Windows.Data.Actions;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    [ValueConversion(typeof(ActionTypeItem), typeof(Brush))]
    internal sealed class IsUnknownToBrushConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is UnkownActionTypeItem unknown)
            {
                if (unknown.Icon == ImageProvider.GetImageSource(Images.SmallImage.ThreatLevelIconMissing))
                {
                    return Brushes.Red;
                }
            }

            return Brushes.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way, because converting back throws.
            throw new NotSupportedException();
        }
    }
}
