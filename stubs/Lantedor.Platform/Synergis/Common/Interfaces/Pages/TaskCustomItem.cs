// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Pages.TaskCustomItem; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    /// <summary>
    /// A custom item of a task (a plug-in page shown in the configuration tool).
    /// </summary>
    public class TaskCustomItem
    {
    }
}
