// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.IPageService; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public partial interface IPageService
    {
        /// <summary>
        /// Shows the entities on the monitor (the current one when null).
        /// </summary>
        void DisplayEntities(IList<Guid> entities, bool preferTiles, int? monitorId, bool displayInNewTask, bool applyDisplayDelta);
    }
}
