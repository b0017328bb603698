/*
 * Security Center modes; None is zero, the default when the value is unset.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public enum SecurityCenterMode
    {
        None = 0,
        Standard,
        Compact
    }
}
