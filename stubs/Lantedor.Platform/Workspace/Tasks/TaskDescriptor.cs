// Stand-in for the host's Lantedor.Workspace.Tasks.TaskDescriptor; the host is not shipped.
using System.Collections.Generic;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Workspace.Tasks
{
    /// <summary>
    /// How a task type shows in the home page, and the applications that run it.
    /// </summary>
    public class TaskDescriptor
    {
        public ImageSource Thumbnail { get; set; }

        public List<ApplicationType> SupportedApplications { get; } = new List<ApplicationType>();
    }
}
