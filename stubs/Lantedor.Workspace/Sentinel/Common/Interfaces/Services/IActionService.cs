// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.IActionService; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Windows.Data.Actions;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// The workspace service that knows the action types and their configuration controls.
    /// </summary>
    public interface IActionService
    {
        IEnumerable<ActionTypeDescriptor> GetActionTypes(ActionUsage actionUsage);

        IActionConfigCtl CreateControl(ActionTypeItem item, ActionUsage actionUsage);

        bool CanExecute(SecurityDeskAction action);

        void LaunchAction(SecurityDeskAction action);
    }
}
