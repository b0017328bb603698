/*
 * Same names and values as the master SecurityCenterMode, so an integer cast keeps the mode.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Products
{
    public enum SecurityCenterMode
    {
        None = 0,

        Standard = 1,

        Compact = 2,
    }
}
