// Stand-in for the host's Lantedor.Sentinel.Resources.ImageProvider; the host is not shipped.
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Resources
{
    /// <summary>
    /// The platform's images by id. This stand-in has no image files: there is no image to give.
    /// </summary>
    public static class ImageProvider
    {
        public static BitmapImage GetImageSource(Enum image) => null;

        public static ImageSource GetImageSourceWPF(Enum image) => null;

        public static string GetImageUriString(Enum image) => null;

        public static byte[] GetImageStream(string uri) => null;

        /// <summary>
        /// The small image of an entity type.
        /// </summary>
        public static Images.SmallImage GetSmallImage(this EntityType type) => default;
    }
}
