// Stand-in for the host's Lantedor.Mapping.Layers.LayerVisibility; the host is not shipped.
using System.Windows;

namespace Lantedor.Mapping.Layers
{
    /// <summary>
    /// The visibility values a layer's Visibility is compared with.
    /// </summary>
    public static class LayerVisibility
    {
        public const Visibility Hidden = Visibility.Hidden;

        public const Visibility Visible = Visibility.Visible;
    }
}
