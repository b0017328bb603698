// Stand-in for the map module's own Lantedor.Platform.Maps.ItemBubble.ContactBubble.IDependencyPropertyContainer, which was not shipped with the part.
namespace Lantedor.Platform.Maps.ItemBubble.ContactBubble
{
    public partial interface IDependencyPropertyContainer
    {
        /// <summary>
        /// The value of the named property, or null.
        /// </summary>
        object this[string name] { get; }
    }
}
