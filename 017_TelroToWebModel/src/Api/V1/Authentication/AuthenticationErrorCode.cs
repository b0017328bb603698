/*
 * Authentication error codes; ToFriendlyString maps each one except None to a resource message.
 */
namespace TelroTo.Web.Model.Api.V1.Authentication
{
    public enum AuthenticationErrorCode
    {
        None,

        InvalidCredentials,

        UnsupportedGrantType,

        ScGusIntegrationDisabled
    }
}
