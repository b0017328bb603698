// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IntrusionAreaMapState, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// The states an intrusion area shows on a map.
    /// </summary>
    public enum IntrusionAreaMapState
    {
        Unknown
    }
}
