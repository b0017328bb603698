// Stand-in for the SDK's Lantedor.Sdk.Workspace.Components.TileView.TileView, the view a tile plug-in puts in a tile (the host SDK is not shipped).
using System.Windows;

namespace Lantedor.Sdk.Workspace.Components.TileView
{
    public abstract class TileView
    {
        /// <summary>The WPF element the host shows in the tile.</summary>
        public abstract UIElement View { get; }

        public Placement Placement { get; set; }

        /// <summary>Called by the host whenever the tile's content or state changes.</summary>
        public abstract void Update(TilePluginContext context);
    }
}
