/*
 * Valid-updates request error codes; zero, None, is an unset field's value.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public enum ValidUpdatesErrorCode
    {
        None = 0,

        NoSystemId = 1,

        HasASystemException = 2,

        InvalidValidUpdatesRequest = 3,
    }
}
