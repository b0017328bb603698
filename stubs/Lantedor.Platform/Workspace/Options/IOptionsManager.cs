// Stand-in for the host's Lantedor.Workspace.Options.IOptionsManager; the host is not shipped.
namespace Lantedor.Workspace.Options
{
    /// <summary>
    /// The workspace's option groups by name; null for an unknown group.
    /// </summary>
    public interface IOptionsManager
    {
        IOptionsExtension this[string name] { get; }
    }
}
