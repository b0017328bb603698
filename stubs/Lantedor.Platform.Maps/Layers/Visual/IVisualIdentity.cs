// Stand-in for the map module's own Lantedor.Platform.Maps.Layers.Visual.IVisualIdentity, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Layers.Visual
{
    /// <summary>
    /// A visual of a layer known by an identity.
    /// </summary>
    public interface IVisualIdentity
    {
    }
}
