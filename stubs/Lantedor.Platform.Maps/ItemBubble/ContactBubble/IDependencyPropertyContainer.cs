// Stand-in for the map module's own Lantedor.Platform.Maps.ItemBubble.ContactBubble.IDependencyPropertyContainer, which was not shipped with the part.
namespace Lantedor.Platform.Maps.ItemBubble.ContactBubble
{
    /// <summary>
    /// A bubble content made of dependency properties.
    /// </summary>
    public interface IDependencyPropertyContainer
    {
        /// <summary>
        /// The value of the named property, or null.
        /// </summary>
        object this[string name] { get; }
    }
}
