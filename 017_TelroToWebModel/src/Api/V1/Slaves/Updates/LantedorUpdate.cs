using TelroTo.Web.Model.Api.V1.Slaves.Updates.Attributes;

using System;

namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
{
    /// <summary>
    /// Object describing an update that is not a MicrosoftUpdate.
    /// </summary>
    [UpdateType(Types = new[] {
        UpdateType.LantedorUpdateService,
        UpdateType.LantedorSelfUpdater,
        UpdateType.SystemAvailabilityMonitor,
        UpdateType.SecurityCenterSr,
        UpdateType.SecurityCenterCu,
        UpdateType.SecurityCenterSdk,
        UpdateType.SecurityCenterMobile,
        UpdateType.Patroller,
        UpdateType.Talrorix,
        UpdateType.DecisionSupportSystem,
        UpdateType.Firmware,
        UpdateType.StreamvaultControlPanel
    })]
    public class LantedorUpdate : Update
    {
    }
}
