// Stand-in for the map module's own Lantedor.Platform.Maps.View.Items.Tracking.WallItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.View.Items.Tracking
{
    public partial class WallItem
    {
        /// <summary>A wall is drawn from its points and does not rotate.</summary>
        public bool CanRotate { get; }

        public double Rotation { get; }
    }
}
