// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Pages.TaskCustomItem; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    /// <summary>
    /// The custom items of the tasks (plug-in pages shown in the configuration tool). The configuration
    /// pane keeps one where it keeps an entity type, in an Enum, so it is an enum.
    /// </summary>
    public enum TaskCustomItem
    {
    }
}
