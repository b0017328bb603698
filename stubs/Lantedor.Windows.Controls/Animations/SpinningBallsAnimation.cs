// Stand-in for the control library's Lantedor.Windows.Controls.Animations.SpinningBallsAnimation; the library is not shipped.
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Windows.Controls.Animations
{
    /// <summary>
    /// The busy indicator: balls turning in a circle.
    /// </summary>
    public class SpinningBallsAnimation : Control
    {
        public Brush BallsColor { get; set; }
    }
}
