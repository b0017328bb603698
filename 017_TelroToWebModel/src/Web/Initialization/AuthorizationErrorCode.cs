/*
 * Authorization error codes; GusInitializationRequired is the only one besides None.
 */
namespace TelroTo.Web.Model.Web.Initialization
{
    public enum AuthorizationErrorCode
    {
        None,
        GusInitializationRequired
    }
}
