// Stand-in for the host's Lantedor.Synergis.Windows.Data.Converters.UtcToLocalTimeConverter; the host is not shipped.
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Shows a UTC time in the time zone of the workspace (the local zone until initialized) and converts back.
    /// </summary>
    public class UtcToLocalTimeConverter : IValueConverter
    {
        ITimeZoneService m_timeZoneService;

        public void Initialize(ITimeZoneService timeZoneService)
        {
            m_timeZoneService = timeZoneService;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime time)
            {
                return m_timeZoneService != null ? m_timeZoneService.ToLocal(time) : time.ToLocalTime();
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime time)
            {
                return m_timeZoneService != null ? m_timeZoneService.ToUtc(time) : time.ToUniversalTime();
            }

            return value;
        }
    }
}
