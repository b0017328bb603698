/*
 * Security Center modes, Standard or Compact; zero means none is set.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Products
{
    public enum SecurityCenterMode
    {
        None = 0,

        Standard = 1,

        Compact = 2,
    }
}
