// Stand-in for the host's Lantedor.Windows.Framework.Wpf.EntityBrowserBase; the host is not shipped.
using System;

namespace Lantedor.Windows.Framework.Wpf
{
    /// <summary>
    /// Settings shared by the entity browsers.
    /// </summary>
    public static class EntityBrowserBase
    {
        /// <summary>
        /// How long an item waits before it shows that it is expanding.
        /// </summary>
        public static TimeSpan EntityBrowserDelayTimer { get; } = TimeSpan.FromMilliseconds(500);
    }
}
