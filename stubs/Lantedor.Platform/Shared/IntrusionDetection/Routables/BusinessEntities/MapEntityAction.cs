// Stand-in for the host's Lantedor.Shared.IntrusionDetection.Routables.BusinessEntities.MapEntityAction; the host is not shipped.
namespace Lantedor.Shared.IntrusionDetection.Routables.BusinessEntities
{
    /// <summary>
    /// What the map does with an entity.
    /// </summary>
    public enum MapEntityAction
    {
        DisplayOnTileCurrentMonitor,
        DisplayOnTileOtherMonitor
    }
}
