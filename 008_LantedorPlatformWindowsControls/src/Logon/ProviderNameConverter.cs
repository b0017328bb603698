/*
 * Turns a string provider name into localized string 15699, a space and the name, for one-way
 * binding. A null value or a non-string value converts to null.
 */
using System;
using System.Globalization;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    public class ProviderNameConverter : OneWayValueConverter
    {
        //////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Converts the specified provider name into a user readable message
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string providerName = value as string;
            if (providerName != null)
            {
                return TLanguage.GetString(15699) + " " + providerName;
            }

            return null;
        }
    }
}
