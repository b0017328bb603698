// Stand-in for the host's Lantedor.Drawing image extensions; the host is not shipped.
using System.Drawing;
using System.Windows.Media.Imaging;

namespace Lantedor.Drawing
{
    public static class ImageExtensions
    {
        /// <summary>
        /// The image as a WPF bitmap; this stand-in has no conversion and gives null.
        /// </summary>
        public static BitmapSource ToBitmapSource(this Image image, BitmapSizeOptions sizeOptions = null)
        {
            return null;
        }
    }
}
