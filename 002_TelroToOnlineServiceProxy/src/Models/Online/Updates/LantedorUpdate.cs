using TelroTo.OnlineServiceProxy.Models.Master.Alerts;
using TelroTo.OnlineServiceProxy.Models.Online.Attributes;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    /// <summary>
    /// Every type listed here deserializes as LantedorUpdate, so none of them may also appear on
    /// another class.
    /// </summary>
    [UpdateType(Types = new []
    {
        UpdateType.SystemAvailabilityMonitor,
        UpdateType.SecurityCenterSr,
        UpdateType.SecurityCenterCu,
        UpdateType.SecurityCenterSdk,
        UpdateType.SecurityCenterMobile,
        UpdateType.Patroller,
        UpdateType.Talrorix,
        UpdateType.Firmware,
        UpdateType.StreamvaultControlPanel
    })]
    public class LantedorUpdate : Update
    {}
}
