// Stand-in for the SDK's state of a tile, with the content it shows (the host SDK is not shipped).
namespace Lantedor.Sdk.Workspace.Components
{
    public class TileState
    {
        public TileState(object content)
        {
            Content = content;
        }

        /// <summary>The tile's content, an EntityContentGroup when the tile shows an entity.</summary>
        public object Content { get; private set; }
    }
}
