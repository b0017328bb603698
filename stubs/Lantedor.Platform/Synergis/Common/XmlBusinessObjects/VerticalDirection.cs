// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.VerticalDirection; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects
{
    /// <summary>
    /// Up or down.
    /// </summary>
    public enum VerticalDirection
    {
        Up,
        Down
    }
}
