/*
 * License request error codes; zero is None, the value an unset field holds.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public enum LicenseRequestErrorCode
    {
        None = 0,

        LicenseRefreshNotNeeded = 1,
    }
}
