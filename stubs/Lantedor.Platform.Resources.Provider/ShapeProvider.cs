// Stand-in for the host's Lantedor.Platform.Resources.Provider.ShapeProvider; the host is not shipped.
using System.Windows.Media;

namespace Lantedor.Platform.Resources.Provider
{
    /// <summary>
    /// Gives the icons of the shapes; the stand-in has no icons.
    /// </summary>
    public static class ShapeProvider
    {
        public static ImageSource GetImageSource(Shape shape, double size, Brush brush)
        {
            return null;
        }
    }
}
