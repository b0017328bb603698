/*
 * Exception type that carries an authentication error code in addition to the usual exception
 * data.
 */
using TelroTo.Web.Model.Api.V1.Authentication;

namespace TelroTo.Web.Proxy.Authentication.Exceptions
{
    public class AuthenticationException : System.Exception
    {
        public AuthenticationErrorCode ErrorCode { get; set; }
    }
}
