/*
 * Turns each listed authentication error code into its CommonResources message, and None or any
 * other value into an empty string.
 */
using TelroTo.Common.Resources;

namespace TelroTo.Web.Model.Api.V1.Authentication
{
    public static class AuthenticationErrorTypeExtensions
    {
        public static string ToFriendlyString(this AuthenticationErrorCode self)
        {
            switch (self)
            {
                case AuthenticationErrorCode.InvalidCredentials:
                    return CommonResources.STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS;

                case AuthenticationErrorCode.UnsupportedGrantType:
                    return CommonResources.STE_MESSAGE_AUTHENTICATION_UNSUPPORTED_GRANT_TYPE;

                case AuthenticationErrorCode.ScGusIntegrationDisabled:
                    return CommonResources.STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED;

                // Covers None and any integer cast to the enum that names no member, so this path
                // returns an empty string instead of throwing.
                default:
                    return string.Empty;
            }
        }
    }
}
