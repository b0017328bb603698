// Stand-in for the host's Lantedor.Drawing.Extensions.ColorExtensions; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Drawing.Extensions
{
    /// <summary>
    /// Conversions of colors.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// The color of a 32-bit ARGB value (alpha in the high byte).
        /// </summary>
        public static Color FromArgb(int argb) => Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }
}
