/*
 * Update subclass with no members of its own, tied to nine UpdateType values through its
 * attribute.
 */
using TelroTo.Web.Model.Api.V2.Slaves.Updates.Attributes;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// Every listed type shares this shape, which carries only the fields inherited from Update.
    /// </summary>
    [UpdateType(Types = new[] { UpdateType.LantedorUpdateService, 
                                UpdateType.LantedorSelfUpdater,
                                UpdateType.SystemAvailabilityMonitor,
                                UpdateType.SecurityCenterSdk,
                                UpdateType.SecurityCenterMobile,
                                UpdateType.Patroller,
                                UpdateType.Talrorix,
                                UpdateType.Firmware,
                                UpdateType.StreamvaultControlPanel})]
    public class LantedorUpdate : Update
    {
    }
}
