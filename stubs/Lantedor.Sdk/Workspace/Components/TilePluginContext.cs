// Stand-in for the SDK's Lantedor.Sdk.Workspace.Components.TilePluginContext, what the host tells a tile view about its tile (the host SDK is not shipped).
namespace Lantedor.Sdk.Workspace.Components
{
    public class TilePluginContext
    {
        public TilePluginContext(TileState tileState)
        {
            TileState = tileState;
        }

        public TileState TileState { get; private set; }
    }
}
