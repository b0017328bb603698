// Stand-in for the SDK's placement of a tile view within its tile (the host SDK is not shipped).
namespace Lantedor.Sdk.Workspace.Components.TileView
{
    public enum Placement
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
