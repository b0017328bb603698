// Stand-in for the host's Lantedor.Workspace.Options.IOptionsExtension; the host is not shipped.
namespace Lantedor.Workspace.Options
{
    /// <summary>
    /// A group of workspace options; values by option name.
    /// </summary>
    public partial interface IOptionsExtension
    {
        object this[string name] { get; set; }
    }
}
