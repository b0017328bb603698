// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IPageService; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Workspace.Pages;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// The workspace service that opens pages (tasks).
    /// </summary>
    public interface IPageService
    {
        /// <summary>
        /// A new page of that task type.
        /// </summary>
        IPage CreateTask(Guid taskType);

        /// <summary>
        /// Shows the entities on the monitor (the current one when null).
        /// </summary>
        void DisplayEntities(IList<Guid> entities, bool preferTiles, int? monitorId, bool displayInNewTask, bool applyDisplayDelta);
    }
}
