// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MOFieldOfViewEntity, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    public abstract partial class MOFieldOfViewEntity
    {
        public bool ShowFieldOfView { get; set; }
    }
}
