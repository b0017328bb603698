// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.IActionService; the host is not shipped.
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    public partial interface IActionService
    {
        bool CanExecute(SecurityDeskAction action);

        void LaunchAction(SecurityDeskAction action);
    }
}
