// Stand-in for the base library's Lantedor.Drawing.DrawUtil; the maker's base libraries are not shipped.
using System;
using System.Windows;

namespace Lantedor.Drawing
{
    public static class DrawUtil
    {
        /// <summary>
        /// The largest size with the aspect ratio of size that fits in bounds.
        /// </summary>
        public static Size SizeRectWithConstantAspectRatio(Size size, Size bounds)
        {
            double scale = Math.Min(bounds.Width / size.Width, bounds.Height / size.Height);
            return new Size(size.Width * scale, size.Height * scale);
        }
    }
}
