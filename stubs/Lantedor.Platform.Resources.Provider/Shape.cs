// Stand-in for the host's Lantedor.Platform.Resources.Provider.Shape; the host is not shipped.
namespace Lantedor.Platform.Resources.Provider
{
    /// <summary>
    /// The shapes the map can draw, each with its icon.
    /// </summary>
    public enum Shape
    {
        Rectangle,
        Ellipse,
        Polygon,
        Line,
        Text,
        Image
    }
}
