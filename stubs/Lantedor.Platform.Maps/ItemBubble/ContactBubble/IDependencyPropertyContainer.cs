// Stand-in for the map module's own Lantedor.Platform.Maps.ItemBubble.ContactBubble.IDependencyPropertyContainer, which was not shipped with the part.
namespace Lantedor.Platform.Maps.ItemBubble.ContactBubble
{
    /// <summary>
    /// A bubble content made of dependency properties.
    /// </summary>
    public partial interface IDependencyPropertyContainer
    {
    }
}
