/*
 * Lists through the UpdateType attribute the eight update types this subclass stands for, and adds
 * no members to Update.
 */
using TelroTo.OnlineServiceProxy.Attributes;

namespace TelroTo.OnlineServiceProxy.Models.Updates
{
    [UpdateType(Types = new[]
    {
        UpdateType.SystemAvailabilityMonitor,
        UpdateType.SecurityCenterSr,
        UpdateType.SecurityCenterCu,
        UpdateType.SecurityCenterSdk,
        UpdateType.SecurityCenterMobile,
        UpdateType.Patroller,
        UpdateType.Talrorix,
        UpdateType.DecisionSupportSystem
    })]
    public class LantedorUpdate : Update
    {
    }
}
