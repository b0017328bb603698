// Stand-in for the SDK's tile plug-in entry type, the class a tile plug-in derives from to be loaded (the host SDK is not shipped).
namespace Lantedor.Sdk.Workspace.Components.TileView
{
    /// <summary>
    /// The host finds the TilePlugin classes of a plug-in assembly, creates each with its
    /// parameterless constructor, sets Workspace and calls Initialize once. For every tile it then
    /// shows, it calls CreateView, passes the tile's TilePluginContext to the view's Update and
    /// shows the view's View.
    /// </summary>
    public abstract class TilePlugin
    {
        public Workspace Workspace { get; set; }

        public abstract void Initialize();

        public abstract TileView CreateView();
    }
}
