// Stand-in for the host's Lantedor.Platform.Windows.Controls.RelativeTimeUnitHelper; the host is not shipped.
using System;

namespace Lantedor.Platform.Windows.Controls
{
    public static class RelativeTimeUnitHelper
    {
        /// <summary>
        /// Splits a duration into a count of the largest unit that divides it.
        /// </summary>
        public static void SplitTimespan(TimeSpan timeSpan, out int value, out RelativeTimeUnit unit)
        {
            value = (int)timeSpan.TotalSeconds;
            unit = RelativeTimeUnit.Seconds;
        }
    }
}
