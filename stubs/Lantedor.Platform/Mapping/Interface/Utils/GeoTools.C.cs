// Stand-in for the host's Lantedor.Mapping.Interface.Utils.GeoTools; the host is not shipped.
using System;
using System.Windows;

namespace Lantedor.Mapping.Interface.Utils
{
    public static partial class GeoTools
    {
        /// <summary>
        /// The point turned around the center by the angle, in degrees clockwise on screen.
        /// </summary>
        public static Point GetRotatedPoint(Point point, Point center, double angle)
        {
            var radians = angle * Math.PI / 180.0;
            var cos = Math.Cos(radians);
            var sin = Math.Sin(radians);
            var dx = point.X - center.X;
            var dy = point.Y - center.Y;
            return new Point(center.X + (dx * cos) - (dy * sin), center.Y + (dx * sin) + (dy * cos));
        }
    }
}
