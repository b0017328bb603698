// Stand-in for the host's Lantedor.Drawing color extensions; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Drawing
{
    /// <summary>
    /// Packs a color into one ARGB integer and back.
    /// </summary>
    public static class MediaColorExtensions
    {
        public static int ToArgb(this Color color) => (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;

        public static Color FromArgb(this int argb) => Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }
}
