namespace Lantedor.Platform.Maps.Filters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Windows.Data.Converters;

    /// <summary>
    /// Converts a number (expressing the number of regions selected in the map) in string to be displayed to the user.
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class RegionCountToStringConverter : OneWayValueConverter
    {
        /// <summary>
        /// Static so LocationCriteria can format counts without a binding. 1 gives the singular
        /// text and 3 gives the plural format filled with 3. Zero, negatives and non-int values
        /// give the fallback text.
        /// </summary>
        public static string Convert(object value)
        {
            if (value is int)
            {
                int regionCount = (int)value;

                if (regionCount == 1)
                {
                    return TLanguage.GetString(15979); // ~1 region
                }
                else if (regionCount > 1)
                {
                    return string.Format(TLanguage.GetString(15980), regionCount); // ~1 regions
                }
            }

            return TLanguage.GetString(16623); // ~Unlimited
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding path ignores targetType, parameter and culture.
            return Convert(value);
        }
    }
}
