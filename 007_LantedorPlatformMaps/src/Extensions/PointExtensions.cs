/*
 * Adds a rotation helper for WPF points.
 */
namespace Lantedor.Platform.Maps.Extensions
{
    using System.Windows;
    using System.Windows.Media;

    public static class PointExtensions
    {
        public static Point Rotate(this Point pointToRotate, Point centerPoint, double angle)
        {
            var transform = Matrix.Identity;
            // The angle is in degrees, so rotating (2,1) about (1,1) by 90 gives about (1,2).
            transform.RotateAt(angle, centerPoint.X, centerPoint.Y);
            return pointToRotate * transform;
        }
    }
}
