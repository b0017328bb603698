// Stand-in for the host's Lantedor.Windows.Controls.BubblePosition; the host is not shipped.
namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// Where a bubble opens beside its target.
    /// </summary>
    public enum BubblePosition
    {
        Left,
        Right
    }
}
