// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IPageService; the host is not shipped.
using System;
using Lantedor.Workspace.Pages;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// The workspace service that opens pages (tasks).
    /// </summary>
    public partial interface IPageService
    {
        /// <summary>
        /// A new page of that task type.
        /// </summary>
        IPage CreateTask(Guid taskType);
    }
}
