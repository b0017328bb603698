// Stand-in for the host's Lantedor.Platform.Windows.Controls.Tiles.Engines.IBeNomadEngine; the host is not shipped.
namespace Lantedor.Platform.Windows.Controls.Tiles.Engines
{
    /// <summary>
    /// The BeNomad mapping engine.
    /// </summary>
    public interface IBeNomadEngine
    {
    }
}
